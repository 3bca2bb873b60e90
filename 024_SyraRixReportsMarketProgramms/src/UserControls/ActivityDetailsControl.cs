using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab;
using SyraRix.Reports.MarketProgramms.Tabs;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// One activity in its pages: common settings, on-invoice items, goals, addresses, mechanics and
    /// documents. A new activity (id 0, made from a template) shows only the common page until it is
    /// saved. A page is read-only to a user who does not hold its position (spDW_CheckUserPosition).
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ActivityDetailsControl : CommonBaseControl
    {
        internal XtraTabControl tabControl;
        internal ActivityDetailsCommon controlCommon;
        internal ActivityDetailsOnInvoice controlOnInvoice;
        internal ActivityDetailsGoals controlGoals;
        internal ActivityDetailsAddresses controlAddresses;
        internal ActivityDetailsMechanics controlMechanics;
        internal ActivityDetailsDocuments controlDocuments;

        public ActivityDetailsControl(ActivityDetailsTab parentTab, int activityId, int templateId, string actionName)
            : base(parentTab)
        {
            ActivityId = activityId;
            TemplateId = templateId;
            ActionName = actionName;
            tabControl = new XtraTabControl { Dock = DockStyle.Fill };
            Controls.Add(tabControl);
            controlCommon = new ActivityDetailsCommon(this);
            AddPage(controlCommon, Resource.TabCommon, "Common");
            if (activityId > 0)
            {
                AddActivityPages();
            }
        }

        public int ActivityId { get; private set; }

        public int TemplateId { get; private set; }

        public string ActionName { get; private set; }

        /// <summary> The control of the selected page </summary>
        public CommonBaseControl CurrentBaseControl
        {
            get
            {
                var page = tabControl.SelectedTabPage as CommonBaseTab;
                return page == null ? null : page.UserControl;
            }
        }

        public void LoadData()
        {
            controlCommon.LoadData();
            if (controlOnInvoice != null)
            {
                controlOnInvoice.LoadData();
                controlGoals.LoadData();
                controlAddresses.LoadData();
                controlMechanics.LoadData();
                controlDocuments.LoadData();
            }
            ApplyAccess();
            WasControlLoaded = true;
        }

        /// <summary> After the first save the activity has its id: its tab takes its name and its other pages open </summary>
        internal void ActivitySaved(int activityId, string name)
        {
            bool isNew = ActivityId <= 0;
            ActivityId = activityId;
            ActionName = name;
            ParentTab.Text = name;
            RefreshList();
            if (isNew)
            {
                AddActivityPages();
                controlOnInvoice.LoadData();
                controlGoals.LoadData();
                controlAddresses.LoadData();
                controlMechanics.LoadData();
                controlDocuments.LoadData();
                ApplyAccess();
            }
        }

        /// <summary> After the activity's outlets change, the pages that show them and the list show what was saved </summary>
        internal void OutletsChanged()
        {
            controlAddresses.LoadData();
            controlOnInvoice.LoadData();
            controlGoals.LoadData();
            RefreshList();
        }

        private void RefreshList()
        {
            foreach (ActivityListTab list in ParentTab.Bruc.TabControl.TabPages.OfType<ActivityListTab>())
            {
                list.LoadData();
            }
        }

        private void AddActivityPages()
        {
            controlOnInvoice = new ActivityDetailsOnInvoice(this);
            AddPage(controlOnInvoice, Resource.TabOnInvoice, "OnInvoice");
            controlGoals = new ActivityDetailsGoals(this);
            AddPage(controlGoals, Resource.TabGoals, "Goals");
            controlAddresses = new ActivityDetailsAddresses(this);
            AddPage(controlAddresses, Resource.TabPromoGroup, "Addresses");
            controlMechanics = new ActivityDetailsMechanics(this);
            AddPage(controlMechanics, "Механики", "Mechanics");
            controlDocuments = new ActivityDetailsDocuments(this);
            AddPage(controlDocuments, "Документы", "Documents");
        }

        /// <summary> The page's position is kept in its Tag </summary>
        private void AddPage(CommonBaseControl control, string caption, string position)
        {
            var page = new CommonBaseTab { Tag = position };
            page.Init(ParentTab.Bruc, control, caption);
            tabControl.TabPages.Add(page);
        }

        /// <summary> Locks the loaded pages whose position the user does not hold </summary>
        private void ApplyAccess()
        {
            foreach (CommonBaseTab page in tabControl.TabPages)
            {
                if (!DataProvider.CheckPosition((string)page.Tag))
                {
                    page.UserControl.SetReadOnlyModeRecursively(page.UserControl);
                }
            }
        }
    }
}
