// Stands in for DevExpress.XtraPrinting.Brick: one element of a printed page.
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public partial class Brick
    {
        public RectangleF Rect { get; set; }
    }
}
