// Stands in for DevExpress.Utils.Drawing.ObjectInfoArgs: bounds of a painted element.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public partial class ObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }
    }
}
