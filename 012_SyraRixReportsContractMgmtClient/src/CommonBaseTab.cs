using System.Windows.Forms;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;

namespace SyraRix.Reports.ContractMgmtClients
{
    /// <summary>
    /// A page of the report (the client list or a client card, or a tab inside a card) holding one
    /// CommonBaseControl; the report's refresh button reloads the selected page.
    /// </summary>
    public class CommonBaseTab : XtraTabPage
    {
        public BaseReportUserControl Bruc { get; set; }

        public UserPreferences Preferences { get; set; }

        public CommonBaseControl UserControl { get; private set; }

        public void Init(BaseReportUserControl bruc, CommonBaseControl userControl, string tabName)
        {
            Bruc = bruc;
            Text = tabName;
            UserControl = userControl;
            userControl.Dock = DockStyle.Fill;
            userControl.ParentTab = this;
            Controls.Add(userControl);

            if (bruc != null)
            {
                bruc.RefreshClick += (sender, selectedPage) => {
                    if (selectedPage == this) {
                        LoadData();
                    }
                };
            }
        }

        /// <summary> Loads the page's data </summary>
        public virtual void LoadData()
        {
        }

        public void CloseTab()
        {
            if (Bruc != null && Bruc.TabControl.TabPages.Contains(this))
            {
                Bruc.TabControl.TabPages.Remove(this);
            }
        }

        /// <summary> Reloads the client list page, if it is open </summary>
        public void UpdateClientListTab()
        {
            if (Bruc == null)
            {
                return;
            }
            foreach (XtraTabPage page in Bruc.TabControl.TabPages)
            {
                if (page is ClientListTab)
                {
                    ((ClientListTab)page).LoadData();
                }
            }
        }
    }
}
