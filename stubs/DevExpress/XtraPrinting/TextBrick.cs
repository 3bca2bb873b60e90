// Stands in for DevExpress.XtraPrinting.TextBrick: a text cell of a printed page.
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public partial class TextBrick : VisualBrick
    {
        public TextBrick() { }
        public TextBrick(BorderSide sides, float borderWidth, Color borderColor, Color backColor, Color foreColor)
            : base(sides, borderWidth, borderColor, backColor)
        {
            ForeColor = foreColor;
        }
        public string Text { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public BrickStringFormat StringFormat { get; set; }
    }
}
