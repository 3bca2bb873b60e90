// Stands in for DevExpress.XtraGrid.Views.Base.CustomDrawObjectEventArgs: a custom-painted element with its painter and info.
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class CustomDrawObjectEventArgs : CustomDrawEventArgs
    {
        public CustomDrawObjectEventArgs(GraphicsCache cache, ObjectInfoArgs info, AppearanceObject appearance)
            : base(cache, info.Bounds, appearance)
        {
            Info = info;
            Painter = new ObjectPainter(cache == null ? null : cache.Graphics);
        }
        public ObjectInfoArgs Info { get; private set; }
        public ObjectPainter Painter { get; private set; }
    }
}
