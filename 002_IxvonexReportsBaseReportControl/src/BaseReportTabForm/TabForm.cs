using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace Ixvonex.Reports.BaseReportControl.BaseReportTabForm
{
    /// <summary>
    /// A window showing one report tab on its own.
    /// </summary>
    public class TabForm : XtraForm
    {
        public TabForm(XtraTabPage page)
        {
            Text = page.Text;
            Width = 900;
            Height = 600;
            var tabs = new XtraTabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(page);
            Controls.Add(tabs);
        }
    }
}
