/*
 * Loads and saves the advert part of the contract in MainData.ContractId. LoadData binds the three
 * lookup combos on the first load only, then reloads the details, events, mediums and both planned
 * lists. Edits stay in the DataTables until SaveData writes each part through its own DataProvider
 * call, the tables as XML of chosen columns. Deleted rows stay in the events table marked Deleted,
 * so every read of it skips them.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// The advert tab: the advertisement description and sponsor, the contract's advert
    /// activities (added from the available ones), the mediums with their quantities, the planned
    /// changes of the mediums and the planned promotional activities by month of the term.
    /// </summary>
    public class ContractDetailsAdvert : CommonBaseControl
    {
        private TextBox textDescription;
        private TextBox textSponsor;
        private ComboBox comboActivity;
        private GridControl gridEvents;
        private GridView viewEvents;
        private GridControl gridMediums;
        private GridView viewMediums;
        private DataTable events;
        private DataTable mediums;
        private GridControl gridChanges;
        internal GridView viewChanges;
        private GridControl gridPlanned;
        internal GridView viewPlanned;
        private ComboBox comboMedium;
        private ComboBox comboPlannedActivity;

        public ContractDetailsAdvert()
        {
            InitializeComponent();
        }

        internal DataTable Events
        {
            get { return events; }
        }

        internal DataTable Mediums
        {
            get { return mediums; }
        }

        internal DataTable PlannedChanges
        {
            get { return gridChanges.DataSource as DataTable; }
        }

        internal DataTable PlannedAdvert
        {
            get { return gridPlanned.DataSource as DataTable; }
        }

        public override void LoadData()
        {
            // Checking one combo stands for all three, as they are bound together.
            if (comboActivity.DataSource == null)
            {
                BindCombo(comboActivity, DataProvider.AdvertEventList, "ID", "NAME");
                BindCombo(comboPlannedActivity, DataProvider.AdvertEventList, "ID", "NAME");
                BindCombo(comboMedium, DataProvider.AdvertMediumList, "ID", "NAME");
            }
            gridChanges.DataSource = DataProvider.GetAdvertPlannedChanges(MainData.ContractId);
            gridPlanned.DataSource = DataProvider.GetAdvertPlannedAdvert(MainData.ContractId);

            DataTable info = DataProvider.GetAdvertDetails(MainData.ContractId);
            // With no details row both text boxes are cleared instead of keeping the previous
            // contract's text.
            bool hasInfo = info != null && info.Rows.Count > 0;
            textDescription.Text = hasInfo ? ConvertEx.ToString(info.Rows[0]["ADVERTISMENT_DESCRIPTION"]) : string.Empty;
            textSponsor.Text = hasInfo ? ConvertEx.ToString(info.Rows[0]["SPONSOR_COMPANY"]) : string.Empty;

            events = DataProvider.GetAdvertEvents(MainData.ContractId);
            gridEvents.DataSource = events;
            mediums = DataProvider.GetAdvertMediums(MainData.ContractId);
            gridMediums.DataSource = mediums;
            // Id columns are hidden after binding; the null checks cover tables without them.
            foreach (string field in new[] { "ACTIVITY_ID", "MEDIUM_ID" })
            {
                if (viewEvents.Columns[field] != null) viewEvents.Columns[field].Visible = false;
                if (viewMediums.Columns[field] != null) viewMediums.Columns[field].Visible = false;
            }
        }

        /// <summary> Adds the chosen activity as a new row dated today; an activity already listed is only focused </summary>
        internal void AddActivity()
        {
            DataRowView activity = comboActivity.SelectedItem as DataRowView;
            if (events == null || activity == null)
            {
                return;
            }

            // Deleted rows are skipped, as their values cannot be read and an activity removed
            // earlier may be added again; an activity already present adds nothing.
            DataRow existing = events.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && Equals(r["ACTIVITY_ID"], activity["ID"]));
            if (existing == null)
            {
                // Values go by position, so the events table must have its id, name, date and cost
                // columns first in that order; a new activity costs 0 and is dated today.
                events.Rows.Add(activity["ID"], activity["NAME"], DateTime.Today, 0m);
            }
        }

        internal void RemoveActivity()
        {
            DataRow row = viewEvents.GetDataRow(viewEvents.FocusedRowHandle);
            if (row != null && XtraMessageBox.Show(Resource.AskRecordDelete, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Delete marks a loaded row Deleted and detaches one added since the last
                // AcceptChanges; either way it drops out of validation and saving.
                row.Delete();
            }
        }

        /// <summary> Costs and quantities may not be negative </summary>
        public override string ValidateData()
        {
            // For example a COST of -5 returns the PositiveValueError text filled with COST and
            // the advert tab's name; zero is allowed.
            if (events != null && events.Rows.Cast<DataRow>().Any(r => r.RowState != DataRowState.Deleted && ConvertEx.ToDecimal(r["COST"]) < 0))
            {
                return string.Format(Resource.PositiveValueError, "COST", Resource.TabAdvert);
            }
            if (mediums != null && mediums.Rows.Cast<DataRow>().Any(r => ConvertEx.ToInt(r["QTY"]) < 0))
            {
                return string.Format(Resource.PositiveValueError, "QTY", Resource.TabAdvert);
            }
            return null;
        }

        public override void SaveData()
        {
            DataProvider.SetAdvertDetails(MainData.ContractId, textDescription.Text, textSponsor.Text);
            if (events != null)
            {
                // Clone copies only the schema; live rows are imported into it because a deleted
                // row's values cannot be read when building the XML.
                DataTable alive = events.Clone();
                foreach (DataRow row in events.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted))
                {
                    alive.ImportRow(row);
                }
                // Only ACTIVITY_ID, EVENT_DATE and COST are written; the name column serves the
                // display.
                DataProvider.SetAdvertEvents(MainData.ContractId, ConvertEx.ToSqlXml(alive, new[] { "ACTIVITY_ID", "EVENT_DATE", "COST" }));
            }
            if (mediums != null)
            {
                DataProvider.SetAdvertMedium(MainData.ContractId, ConvertEx.ToSqlXml(mediums, new[] { "MEDIUM_ID", "QTY" }));
            }
            // The planned lists are read from the grids, so they are saved only while bound.
            if (PlannedChanges != null)
            {
                DataProvider.SetAdvertPlannedChanges(MainData.ContractId, ConvertEx.ToSqlXml(Alive(PlannedChanges), new[] { "MEDIUM_ID", "PLANNED_DATE", "DESCRIPTION" }));
            }
            if (PlannedAdvert != null)
            {
                DataProvider.SetAdvertPlannedAdvert(MainData.ContractId, ConvertEx.ToSqlXml(Alive(PlannedAdvert), new[] { "ACTIVITY_ID", "MONTH_NUM", "EVENTS" }));
            }
        }

        /// <summary>
        /// Controls are added split, planned, top: WinForms docks the last-added first, so the top
        /// bar and the bottom planned panel take their heights and the split fills the rest. The
        /// delegates given to CreateList fill a row from the combo beside its list: a change gets
        /// the chosen medium and today's date, a planned activity month 1 and one event.
        /// </summary>
        private void InitializeComponent()
        {
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64, Padding = new Padding(4) };
            textDescription = new TextBox { Width = 300 };
            textSponsor = new TextBox { Width = 200 };
            comboActivity = new ComboBox { Width = 200 };
            var buttonAdd = new SimpleButton { Text = Resource.NewActivity, Width = 120 };
            buttonAdd.Click += (s, e) => AddActivity();
            var buttonRemove = new SimpleButton { Text = "Удалить", Width = 80 };
            buttonRemove.Click += (s, e) => RemoveActivity();
            top.Controls.AddRange(new Control[] { new Label { Text = "Описание рекламы", AutoSize = true }, textDescription,
                new Label { Text = "Компания-спонсор", AutoSize = true }, textSponsor });
            top.SetFlowBreak(textSponsor, true);
            top.Controls.AddRange(new Control[] { new Label { Text = "Мероприятие", AutoSize = true }, comboActivity, buttonAdd, buttonRemove });

            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            gridEvents = CreateGrid(split.Panel1, DockStyle.Fill, true, out viewEvents);
            gridMediums = CreateGrid(split.Panel2, DockStyle.Fill, true, out viewMediums);
            var planned = new TableLayoutPanel { Dock = DockStyle.Bottom, Height = 200, ColumnCount = 2, RowCount = 1 };
            planned.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            planned.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            comboMedium = new ComboBox { Width = 120 };
            gridChanges = CreateList(planned, "Плановые изменения", out viewChanges, row =>
            {
                row["MEDIUM_ID"] = comboMedium.SelectedValue;
                row["MEDIUM_NAME"] = comboMedium.Text;
                row["PLANNED_DATE"] = DateTime.Today;
            }, comboMedium);
            comboPlannedActivity = new ComboBox { Width = 120 };
            gridPlanned = CreateList(planned, "Плановые активности", out viewPlanned, row =>
            {
                row["ACTIVITY_ID"] = comboPlannedActivity.SelectedValue;
                row["ACTIVITY_NAME"] = comboPlannedActivity.Text;
                row["MONTH_NUM"] = 1;
                row["EVENTS"] = 1;
            }, comboPlannedActivity);
            Controls.Add(split);
            Controls.Add(planned);
            Controls.Add(top);
        }
    }
}
