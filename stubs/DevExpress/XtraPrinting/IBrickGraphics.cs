// Stands in for DevExpress.XtraPrinting.IBrickGraphics: where bricks are drawn.
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public partial interface IBrickGraphics
    {
        Brick DrawBrick(Brick brick, RectangleF rect);
    }
}
