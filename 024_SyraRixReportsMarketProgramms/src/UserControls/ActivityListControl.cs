/*
 * Shows the activity list filtered by region, period state and name, and starts the opening,
 * creation and deletion of activities. LoadData takes the list from the data provider on every
 * call. On the first call only, it also fills the region and template lists and hooks up the
 * region and state filters. ApplyFilter rebinds the grid to a new DataView whose RowFilter is
 * FilterString, then hides the id columns and sets the captions; every filter editor triggers it.
 * Opening and creating go through the parent tab's LoadDetailsTab, and deleting goes through
 * DeleteActivity, which reloads the list when it succeeds.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.Utility;
using SyraRix.Reports.MarketProgramms.Tabs;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// The activity list with its filters (region, period state, name), and the buttons that open,
    /// create from a template and delete activities.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ActivityListControl : CommonBaseControl
    {
        /// <summary>
        /// The unfiltered table; while it is null, ApplyFilter clears the grid.
        /// </summary>
        private DataTable activityList;
        private GridControl gridControl;
        internal GridView gridView;
        internal ComboBox comboRegion;
        internal ComboBox comboState;
        internal TextBox textSearch;
        internal ComboBox comboTemplate;
        private SimpleButton buttonOpen;
        private SimpleButton buttonNew;
        internal SimpleButton buttonDelete;

        public ActivityListControl(ActivityListTab parentTab)
            : base(parentTab)
        {
            InitializeComponent();
        }

        public GridControl GridControl
        {
            get { return gridControl; }
        }

        /// <summary> The whole list; the grid shows the rows that pass the filters </summary>
        public DataTable ActivityList
        {
            get { return activityList; }
        }

        public void LoadData()
        {
            activityList = DataProvider.ActivityList;
            // The filter lists are set only once, and the null data source marks the first load.
            if (comboRegion.DataSource == null)
            {
                LoadFilters();
                // Deleting is offered to whom the activity's common page is not read-only.
                buttonDelete.Enabled = DataProvider.CheckPosition("Common");
            }
            ApplyFilter();
            WasControlLoaded = true;
        }

        /// <summary> Row filter built from the filter editors: region, period state (0 all, 1 running, 2 future, 3 finished) and name </summary>
        internal string FilterString
        {
            get
            {
                // Starts with an always-true condition so each filter can be appended with AND.
                string filter = "1 = 1";
                // A DataView date literal in the invariant month/day/year order, so the filter
                // reads the same under any culture.
                string today = DateTime.Today.ToString("#MM/dd/yyyy#", CultureInfo.InvariantCulture);
                // Region 0 is the all row added in LoadFilters, so it adds no region filter.
                if (ConvertEx.ToInt(comboRegion.SelectedValue) > 0)
                {
                    filter += string.Format(" AND Region_id = {0}", ConvertEx.ToInt(comboRegion.SelectedValue));
                }
                // Index 0 (all) or no selection adds nothing, and a running activity includes
                // today at both ends.
                switch (comboState.SelectedIndex)
                {
                    case 1: filter += string.Format(" AND Action_Start <= {0} AND Action_End >= {0}", today); break;
                    case 2: filter += string.Format(" AND Action_Start > {0}", today); break;
                    case 3: filter += string.Format(" AND Action_End < {0}", today); break;
                }
                if (!string.IsNullOrEmpty(textSearch.Text.Trim()))
                {
                    // Quotes are doubled, and [, % and * are bracketed so that they match
                    // literally in LIKE: "50%" becomes LIKE '%50[%]%'.
                    string text = textSearch.Text.Trim().Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]");
                    filter += string.Format(" AND Action_Name LIKE '%{0}%'", text);
                }
                return filter;
            }
        }

        private void LoadFilters()
        {
            var regions = DataProvider.RegionsTree;
            // The all row with id 0 goes first, so the combo starts on it and the filtering starts
            // unrestricted.
            DataRow all = regions.NewRow();
            all["Territory_id"] = 0;
            all["TerritoryName"] = Resource.PopupFilterAll;
            regions.Rows.InsertAt(all, 0);
            comboRegion.DisplayMember = "TerritoryName";
            comboRegion.ValueMember = "Territory_id";
            comboRegion.DataSource = regions;

            comboTemplate.DisplayMember = "TemplateName";
            comboTemplate.ValueMember = "Template_ID";
            comboTemplate.DataSource = DataProvider.TemplatesList;

            // These handlers are attached after the sources are bound, and only once, because
            // LoadFilters runs only on the first load; the text search is hooked up in
            // InitializeComponent.
            comboRegion.SelectedIndexChanged += (s, e) => ApplyFilter();
            comboState.SelectedIndexChanged += (s, e) => ApplyFilter();
        }

        internal void ApplyFilter()
        {
            if (activityList == null)
            {
                gridControl.DataSource = null;
                return;
            }

            // A new view is made on every call, and the columns are hidden and captioned again
            // after each rebind.
            gridControl.DataSource = new DataView(activityList) { RowFilter = FilterString };
            // BeginUpdate and EndUpdate bracket the column changes so the grid redraws only once.
            gridView.BeginUpdate();
            foreach (string hidden in new[] { "Action_ID", "Template_ID", "Region_id" })
            {
                if (gridView.Columns[hidden] != null)
                {
                    gridView.Columns[hidden].Visible = false;
                }
            }
            SetCaption("Action_Name", "Активность");
            SetCaption("TemplateName", "Шаблон");
            SetCaption("LevelName", "Уровень");
            SetCaption("RegionName", "Регион");
            SetCaption("Action_Start", "Начало");
            SetCaption("Action_End", "Окончание");
            SetCaption("isApproved", "Утверждена");
            SetCaption("Outlet_Qnt", "ТТ");
            SetCaption("Creator", Resource.Common_Creator);
            gridView.EndUpdate();
        }

        private void SetCaption(string fieldName, string caption)
        {
            // Missing columns are skipped, so a list without one of these fields still works.
            if (gridView.Columns[fieldName] != null)
            {
                gridView.Columns[fieldName].Caption = caption;
            }
        }

        /// <summary> Opens the focused activity in its own tab, or selects the tab already open </summary>
        internal void OpenFocusedActivity()
        {
            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
            if (row == null)
            {
                return;
            }
            string name = ConvertEx.ToString(row["Action_Name"]);
            // Passes the name twice, then the activity id and template 0; NewActivity instead
            // passes id 0 with a template.
            ParentTab.LoadDetailsTab(name, name, ConvertEx.ToInt(row["Action_ID"]), 0);
        }

        /// <summary> Opens an unsaved activity of the chosen template; it is created when first saved </summary>
        internal void NewActivity()
        {
            int templateId = ConvertEx.ToInt(comboTemplate.SelectedValue);
            // A missing template gives 0 or less and stops here.
            if (templateId <= 0)
            {
                XtraMessageBox.Show(Resource.FieldEmptyError, Resource.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ParentTab.LoadDetailsTab(Resource.NewDetailsTabName, string.Empty, 0, templateId);
        }

        /// <summary> Deletes the activity; the procedure's refusal (confirmed outlets) comes back in the dto </summary>
        internal ActivityDetailsDTO DeleteActivity(int activityId)
        {
            var activity = new ActivityDetailsDTO { ActivityId = activityId };
            DataProvider.DeleteActivityCommon(activity);
            // The list is reloaded only when the delete succeeds; after a refusal it stays as
            // shown.
            if (!activity.HasError)
            {
                LoadData();
            }
            return activity;
        }

        private void DeleteFocusedActivity()
        {
            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
            // A focused row and a Yes are both needed before anything is deleted.
            if (row == null || XtraMessageBox.Show(Resource.ConfirmActivityDelete, Resource.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            var result = DeleteActivity(ConvertEx.ToInt(row["Action_ID"]));
            if (result.HasError)
            {
                XtraMessageBox.Show(result.ErrorDescription, Resource.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The state items are in the order that FilterString's indexes expect. The region and
        /// state handlers are attached only in LoadFilters, so setting index 0 here filters
        /// nothing. Double-clicking the grid opens the focused activity, as the Open button does.
        /// </summary>
        private void InitializeComponent()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64, Padding = new Padding(4) };
            comboRegion = new ComboBox { Width = 170, DropDownStyle = ComboBoxStyle.DropDownList };
            comboState = new ComboBox { Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
            comboState.Items.AddRange(new object[] { Resource.PopupFilterAll, "Текущие", "Будущие", "Завершённые" });
            comboState.SelectedIndex = 0;
            textSearch = new TextBox { Width = 160 };
            textSearch.TextChanged += (s, e) => ApplyFilter();
            buttonOpen = new SimpleButton { Text = "Открыть", Width = 90 };
            buttonOpen.Click += (s, e) => OpenFocusedActivity();
            buttonDelete = new SimpleButton { Text = "Удалить", Width = 90 };
            buttonDelete.Click += (s, e) => DeleteFocusedActivity();
            comboTemplate = new ComboBox { Width = 220, DropDownStyle = ComboBoxStyle.DropDownList };
            buttonNew = new SimpleButton { Text = Resource.NewDetailsTabName, Width = 130 };
            buttonNew.Click += (s, e) => NewActivity();

            panel.Controls.AddRange(new Control[] {
                Caption("Регион"), comboRegion, Caption("Период"), comboState, Caption("Поиск"), textSearch, buttonOpen, buttonDelete });
            panel.SetFlowBreak(buttonDelete, true);
            panel.Controls.AddRange(new Control[] { Caption("Шаблон"), comboTemplate, buttonNew });

            gridControl = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(gridControl);
            gridView.OptionsBehavior.Editable = false;
            gridControl.MainView = gridView;
            gridControl.DoubleClick += (s, e) => OpenFocusedActivity();
            Controls.Add(gridControl);
            Controls.Add(panel);
            Size = new Size(900, 500);
        }

        internal static Label Caption(string text)
        {
            // AutoSize fits the label to its text, and the margin spaces it from the editor before
            // it and sets it 6 pixels lower.
            return new Label { Text = text, AutoSize = true, Margin = new Padding(6, 6, 2, 0) };
        }
    }
}
