// Stands in for DevExpress.XtraBars.BarStaticItem: a text item, shown as a ToolStripLabel.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public partial class BarStaticItem : BarItem
    {
        public object Border { get; set; }
        public StringAlignment TextAlignment { get; set; }

        protected override ToolStripItem CreateLinkItem()
        {
            return new ToolStripLabel();
        }
    }
}
