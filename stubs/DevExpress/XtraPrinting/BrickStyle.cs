// Stands in for DevExpress.XtraPrinting.BrickStyle: font, colours and borders of printed bricks.
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public partial class BrickStyle
    {
        public Font Font { get; set; } = SystemFonts.DefaultFont;
        public Color ForeColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.White;
        public Color BorderColor { get; set; } = Color.Gray;
        public BorderSide Sides { get; set; } = BorderSide.All;
        public float BorderWidth { get; set; } = 1;
    }
}
