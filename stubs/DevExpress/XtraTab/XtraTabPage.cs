// Stands in for DevExpress.XtraTab.XtraTabPage, built on TabPage.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public partial class XtraTabPage : TabPage
    {
        public DefaultBoolean ShowCloseButton { get; set; } = DefaultBoolean.Default;
        /// <summary>
        /// Only stored; unlike DevExpress, false does not hide the tab.
        /// </summary>
        public bool PageVisible { get; set; } = true;
        public XtraTabControl TabControl { get { return Parent as XtraTabControl; } }
    }
}
