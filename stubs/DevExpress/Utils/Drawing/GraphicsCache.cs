// Stands in for DevExpress.Utils.Drawing.GraphicsCache: wraps the Graphics being drawn on.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public partial class GraphicsCache
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; private set; }
    }
}
