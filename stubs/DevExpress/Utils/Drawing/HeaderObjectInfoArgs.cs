// Stands in for DevExpress.Utils.Drawing.HeaderObjectInfoArgs: a column or band header being painted.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public partial class HeaderObjectInfoArgs : ObjectInfoArgs
    {
        public string Caption { get; set; }
        public Rectangle CaptionRect { get; set; }
        public string DisplayText { get; set; }
    }
}
