// Stands in for DevExpress.XtraPrinting.ImageBrick: an image cell of a printed page.
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public partial class ImageBrick : VisualBrick
    {
        public ImageBrick() { }
        public ImageBrick(BorderSide sides, float borderWidth, Color borderColor, Color backColor) : base(sides, borderWidth, borderColor, backColor) { }
        public Image Image { get; set; }
    }
}
