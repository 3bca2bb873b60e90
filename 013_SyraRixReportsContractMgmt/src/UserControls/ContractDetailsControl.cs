/*
 * Hosts the sub-tab controls of one contract, all sharing this control's MainData, and drives them
 * as a unit. LoadData reloads the rights, then all sub-tabs or only the selected one, then the
 * status bar. SaveContract validates every tab and creates the contract when it has no id yet. It
 * then lets each tab save, runs the second step where asked, and recalculates and reloads.
 * SetNextStatus moves the contract to one of the statuses offered for its current one.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// One contract: its sub-tabs (common, advert, investments, conditions, addresses, control
    /// group), saved together in two steps, and its status changes.
    /// </summary>
    public class ContractDetailsControl : CommonBaseControl
    {
        /// <summary>
        /// Kept in the order the tabs are added, which is also the order of loading, validating and
        /// saving.
        /// </summary>
        private readonly List<CommonBaseControl> controls = new List<CommonBaseControl>();
        private XtraTabControl tabControl;
        private SimpleButton buttonSave;
        internal ComboBox comboNextStatus;
        private SimpleButton buttonSetStatus;
        private Label labelStatus;

        public ContractDetailsControl(ContractDetailsTab parentTab, CommonBaseExternalData data)
            : base(parentTab)
        {
            // A null argument is replaced so that every sub-tab receives one shared, non-null
            // MainData.
            MainData = data ?? new CommonBaseExternalData();
            InitializeComponent();

            // The order follows ContractDetailsTabType, which CommonBaseTab.TabType reads from the
            // page index.
            AddTab(new ContractDetailsCommon(), ContractDetailsTabType.Common);
            AddTab(new ContractDetailsAdvert(), ContractDetailsTabType.Advert);
            AddTab(new ContractDetailsInvestments(), ContractDetailsTabType.Investments);
            AddTab(new ContractDetailsConditions(), ContractDetailsTabType.Conditions);
            // The two address lists get each other as OtherList before either is added as a tab.
            var promoOutlets = new ContractDetailsAddresses(false);
            var controlGroup = new ContractDetailsControlGroup { OtherList = promoOutlets };
            promoOutlets.OtherList = controlGroup;
            AddTab(promoOutlets, ContractDetailsTabType.Addresses);
            AddTab(controlGroup, ContractDetailsTabType.ControlGroup);
        }

        public int ContractId
        {
            get { return MainData.ContractId; }
        }

        /// <summary> The control of the selected sub-tab </summary>
        public CommonBaseControl CurrentBaseControl
        {
            get
            {
                // Null when no page is selected or the selected page is not a CommonBaseTab.
                var tab = tabControl.SelectedTabPage as CommonBaseTab;
                return tab != null ? tab.UserControl : null;
            }
        }

        internal T GetControl<T>() where T : CommonBaseControl
        {
            // Matches the exact type, so a subclass of T is never returned; First throws when no
            // such control was added.
            return controls.OfType<T>().First(c => c.GetType() == typeof(T));
        }

        internal XtraTabControl TabControl
        {
            get { return tabControl; }
        }

        private void AddTab(CommonBaseControl content, ContractDetailsTabType type)
        {
            var tab = new CommonBaseTab();
            // Each sub-tab gets this same MainData object, so an id or date set by one is seen by
            // the others and by this control.
            content.MainData = MainData;
            tab.Init(content, GetTabText(type));
            content.AutoScroll = true;
            tabControl.TabPages.Add(tab);
            controls.Add(content);
        }

        /// <summary> Loads the access rights, the status and every sub-tab (or only the selected one) </summary>
        public void LoadData(bool reloadAllTabs)
        {
            // The rights are copied before the tabs load, and LoadStatus reads them afterwards.
            MainData.AccessLevel = DataProvider.AccessLevel;
            MainData.UserLevel = DataProvider.UserLevel;

            foreach (CommonBaseControl control in controls)
            {
                // With reloadAllTabs false only the selected sub-tab reloads, and when no sub-tab
                // is selected none does.
                if (reloadAllTabs || control == CurrentBaseControl)
                {
                    control.LoadData();
                }
            }

            LoadStatus();
        }

        private void LoadStatus()
        {
            bool isSaved = ContractId > 0;
            // An unsaved contract is shown as New without asking the data base.
            ContractStatus status = isSaved ? DataProvider.GetContractStatus(ContractId) : ContractStatus.New;
            DataTable statuses = DataProvider.ContractStatusList;
            // The status id is looked up in the status list; when it is not found, the enum name
            // is shown instead.
            DataRow statusRow = statuses == null ? null : statuses.Select("ID = " + (int)status).FirstOrDefault();
            labelStatus.Text = Resource.ContractStatus + ": " + (statusRow != null ? statusRow["NAME"] : status.ToString());

            // Cleared first, so an unsaved contract offers no next status.
            comboNextStatus.DataSource = null;
            if (isSaved)
            {
                BindCombo(comboNextStatus, DataProvider.GetNextContractStatuses(ContractId, status), "ID", "NAME");
            }

            bool canEdit = MainData.CheckAccessLevel(AccessLevelType.ReadWrite);
            buttonSave.Enabled = canEdit;
            buttonSetStatus.Enabled = canEdit && isSaved && comboNextStatus.Items.Count > 0;
        }

        /// <summary> Every sub-tab's complaint, one line each; empty when the contract may be saved </summary>
        internal string ValidateContract()
        {
            // Two failing tabs give their two messages joined by a newline; when all tabs pass,
            // the result is an empty string, which SaveContract tests by length.
            return string.Join("\n", controls.Select(c => c.ValidateData()).Where(m => !string.IsNullOrEmpty(m)).ToArray());
        }

        /// <summary>
        /// First step: a new contract is created (its id is what the outlets need) and every tab saves
        /// its own data; second step: the controls that need the contract id save theirs.
        /// </summary>
        internal bool SaveContract()
        {
            string errors = ValidateContract();
            if (errors.Length > 0)
            {
                XtraMessageBox.Show(errors, Resource.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (ContractId <= 0)
            {
                // The id is created first because every tab saves under MainData.ContractId; the
                // planned date and term are the ones the common tab last copied into MainData.
                int id = DataProvider.CreateNewContract(MainData.ClientId, MainData.Channel, MainData.DateSignPlanned, MainData.ContractTerm);
                if (id <= 0)
                {
                    XtraMessageBox.Show(Resource.SaveError, Resource.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                MainData.ContractId = id;
            }

            foreach (CommonBaseControl control in controls)
            {
                // Every tab saves, including tabs the user never opened.
                control.SaveData();
            }

            foreach (ITwoStepSavingControl control in controls.OfType<ITwoStepSavingControl>())
            {
                // The second step runs after all first steps, so it can rely on the data the other
                // tabs have just written.
                if (control.IsSecondStepRequired)
                {
                    control.SecondStageSave();
                }
            }

            // After saving, the plan is recalculated, the outer tab caption becomes number and
            // client name, the list tab is refreshed and every sub-tab is reloaded.
            DataProvider.RecalcVPlan(ContractId);
            ParentTab.Text = GetControl<ContractDetailsCommon>().TabCaption;
            ParentTab.UpdateContractListTab();
            LoadData(true);

            XtraMessageBox.Show(Resource.SavedSuccessfull, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }

        internal bool SetNextStatus()
        {
            if (comboNextStatus.SelectedValue == null)
            {
                return false;
            }

            // The combo value is read as an int and cast to ContractStatus; a result of zero or
            // less from SetContractStatus counts as a failure.
            var status = (ContractStatus)ConvertEx.ToInt(comboNextStatus.SelectedValue);
            if (DataProvider.SetContractStatus(ContractId, status) <= 0)
            {
                XtraMessageBox.Show(Resource.SaveError, Resource.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Only the status bar reloads here, not the sub-tabs.
            ParentTab.UpdateContractListTab();
            LoadStatus();
            return true;
        }

        /// <summary>
        /// The tab control is added before the top panel, so the panel docks first and the tabs
        /// fill the rest.
        /// </summary>
        private void InitializeComponent()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(2) };
            buttonSave = new SimpleButton { Text = "Сохранить все", Width = 110 };
            buttonSave.Click += (s, e) => SaveContract();
            labelStatus = new Label { AutoSize = true, Margin = new Padding(12, 6, 4, 0) };
            comboNextStatus = new ComboBox { Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
            buttonSetStatus = new SimpleButton { Text = "Сменить статус", Width = 110 };
            buttonSetStatus.Click += (s, e) => SetNextStatus();
            panel.Controls.AddRange(new Control[] { buttonSave, labelStatus, comboNextStatus, buttonSetStatus });

            tabControl = new XtraTabControl { Dock = DockStyle.Fill };
            Controls.Add(tabControl);
            Controls.Add(panel);
            Size = new Size(965, 546);
        }
    }
}
