// Stands in for DevExpress.Utils.Drawing.ObjectPainter: draws a header background and caption.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public partial class ObjectPainter
    {
        public ObjectPainter(Graphics graphics) { this.graphics = graphics; }
        private readonly Graphics graphics;

        public void DrawObject(ObjectInfoArgs info)
        {
            if (graphics == null || info == null) return;
            // Only a flat Control-coloured fill and a default-font caption; DevExpress painters
            // draw by skin and appearance.
            graphics.FillRectangle(SystemBrushes.Control, info.Bounds);
            var header = info as HeaderObjectInfoArgs;
            if (header != null && !string.IsNullOrEmpty(header.Caption))
                graphics.DrawString(header.Caption, System.Windows.Forms.Control.DefaultFont, SystemBrushes.ControlText, header.CaptionRect);
        }
    }
}
