using System.Windows.Forms;
using DevExpress.XtraTab;
using SyraRix.Reports.MarketProgramms.Tabs;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// One activity in its pages: common settings, on-invoice items, goals and addresses. A new
    /// activity (id 0, made from a template) shows only the common page until it is saved.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ActivityDetailsControl : CommonBaseControl
    {
        internal XtraTabControl tabControl;
        internal ActivityDetailsCommon controlCommon;
        internal ActivityDetailsOnInvoice controlOnInvoice;
        internal ActivityDetailsGoals controlGoals;
        internal ActivityDetailsAddresses controlAddresses;

        public ActivityDetailsControl(ActivityDetailsTab parentTab, int activityId, int templateId, string actionName)
            : base(parentTab)
        {
            ActivityId = activityId;
            TemplateId = templateId;
            ActionName = actionName;
            tabControl = new XtraTabControl { Dock = DockStyle.Fill };
            Controls.Add(tabControl);
            controlCommon = new ActivityDetailsCommon(this);
            AddPage(controlCommon, Resource.TabCommon);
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
            }
            WasControlLoaded = true;
        }

        /// <summary> After the first save the activity has its id: its tab takes its name and its other pages open </summary>
        internal void ActivitySaved(int activityId, string name)
        {
            bool isNew = ActivityId <= 0;
            ActivityId = activityId;
            ActionName = name;
            ParentTab.Text = name;
            if (isNew)
            {
                AddActivityPages();
                controlOnInvoice.LoadData();
                controlGoals.LoadData();
                controlAddresses.LoadData();
            }
        }

        private void AddActivityPages()
        {
            controlOnInvoice = new ActivityDetailsOnInvoice(this);
            AddPage(controlOnInvoice, Resource.TabOnInvoice);
            controlGoals = new ActivityDetailsGoals(this);
            AddPage(controlGoals, Resource.TabGoals);
            controlAddresses = new ActivityDetailsAddresses(this);
            AddPage(controlAddresses, Resource.TabPromoGroup);
        }

        private void AddPage(CommonBaseControl control, string caption)
        {
            var page = new CommonBaseTab();
            page.Init(ParentTab.Bruc, control, caption);
            tabControl.TabPages.Add(page);
        }
    }
}
