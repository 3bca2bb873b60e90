// Stands in for DevExpress.XtraGrid.Views.Base.CustomDrawEventArgs: graphics and bounds of a custom-painted element.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance)
        {
            Cache = cache; Bounds = bounds; Appearance = appearance ?? new AppearanceObject();
        }
        public GraphicsCache Cache { get; private set; }
        public Graphics Graphics { get { return Cache == null ? null : Cache.Graphics; } }
        public Rectangle Bounds { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public bool Handled { get; set; }
    }
}
