// Stands in for DevExpress.XtraPrinting.VisualBrick: a brick with borders and colours.
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public partial class VisualBrick : Brick
    {
        public VisualBrick() { }
        public VisualBrick(BorderSide sides, float borderWidth, Color borderColor, Color backColor)
        {
            Sides = sides; BorderWidth = borderWidth; BorderColor = borderColor; BackColor = backColor;
        }
        public BorderSide Sides { get; set; }
        public float BorderWidth { get; set; }
        public Color BorderColor { get; set; }
        public Color BackColor { get; set; }
    }
}
