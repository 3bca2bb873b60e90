/*
 * Shows an activity's plan and fact volumes per outlet and month in a banded grid, and loads one
 * month's plans from a text file. LoadData reads the table for the whole activity period, which it
 * takes from the owner's common page, and binds it. On the first load it also builds the three
 * bands and fills the month list. The load button turns the file into XML with PlanXml, has the
 * server check it through CheckPlan, and asks whether to go on when rows are refused. It then
 * stores the plans with LoadPlan, which reloads the grid. PrepareToExport and RestoreAfterExport
 * must run in that order, since Restore puts back what Prepare saved.
 */
using System;
using System.Data;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.BandedGrid;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// Goals of an activity: plan and fact volumes of its outlets by month of the activity period,
    /// in the bands "План" and "Факт". A month's plans are loaded from a file of lines "outlet code;volume".
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ActivityDetailsGoals : CommonBaseControl
    {
        /// <summary>
        /// The details control this page belongs to; its ActivityId, and the Activity of its common
        /// page, give every query here the activity and its period.
        /// </summary>
        private readonly ActivityDetailsControl owner;
        private GridControl gridControl;
        internal BandedGridView bandedView;
        internal ComboBox comboMonth;
        private SimpleButton buttonLoadPlan;
        /// <summary>
        /// The grid filter that PrepareToExport holds until RestoreAfterExport puts it back.
        /// </summary>
        private string savedFilter;

        public ActivityDetailsGoals(ActivityDetailsControl owner)
        {
            this.owner = owner;
            var panel = new EditPanel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(4) };
            comboMonth = new ComboBox { Width = 90, DropDownStyle = ComboBoxStyle.DropDownList };
            buttonLoadPlan = new SimpleButton { Text = "Загрузить план из файла", Width = 170 };
            buttonLoadPlan.Click += buttonLoadPlan_Click;
            panel.Controls.AddRange(new Control[] { ActivityListControl.Caption("Месяц"), comboMonth, buttonLoadPlan });
            gridControl = new GridControl { Dock = DockStyle.Fill };
            bandedView = new BandedGridView(gridControl);
            bandedView.OptionsBehavior.Editable = false;
            gridControl.MainView = bandedView;
            Controls.Add(gridControl);
            Controls.Add(panel);
        }

        public GridControl BandedGrid
        {
            get { return gridControl; }
        }

        public void LoadData()
        {
            ActivityDetailsDTO activity = owner.controlCommon.Activity;
            // Plans and facts for the whole period from activity start to end, queried again on
            // each call, including after a plan load.
            DataTable dt = DataProvider.GetPlansFacts(owner.ActivityId, activity.ActivityStart, activity.ActivityEnd, true);
            gridControl.DataSource = dt;
            // Bands are built only when the view has none yet; a later reload keeps them and only
            // rebinds the data.
            if (dt != null && bandedView.Bands.Count == 0)
            {
                GridBand month = bandedView.Bands.AddBand("Месяц");
                GridBand plan = bandedView.Bands.AddBand("План");
                GridBand fact = bandedView.Bands.AddBand("Факт");
                foreach (BandedGridColumn column in bandedView.Columns)
                {
                    // A column goes to the plan band when its field name begins with Plan, to the
                    // fact band when it begins with Fact, and to the month band for every other
                    // field.
                    column.OwnerBand = column.FieldName.StartsWith("Plan") ? plan : column.FieldName.StartsWith("Fact") ? fact : month;
                }
            }
            // The months are added once, one item per row of the first table loaded and in its row
            // order; the chosen item is passed as the month of a plan load.
            if (dt != null && comboMonth.Items.Count == 0)
            {
                comboMonth.Items.AddRange(dt.Rows.Cast<DataRow>().Select(r => (object)r["YearMonth"]).ToArray());
            }
            WasControlLoaded = true;
        }

        /// <summary> The plans of the lines "outlet code;volume" (or tab-separated) as the procedures take them; null when a line is not such a pair </summary>
        internal static string PlanXml(string[] lines)
        {
            var xml = new StringBuilder("<root>");
            // Blank and whitespace-only lines are skipped, so a file with no other lines gives
            // just the empty root, which the load button reports as empty.
            foreach (string line in lines.Where(l => l.Trim().Length > 0))
            {
                // Semicolons and tabs both split cells, and cells after the second are ignored.
                string[] cells = line.Split(';', '\t');
                if (cells.Length < 2)
                {
                    return null;
                }
                // Both values are trimmed and XML-escaped, and a decimal comma becomes a point:
                // the line "123; 4,5" gives <row><OL_id>123</OL_id><Volume>4.5</Volume></row>.
                xml.Append("<row><OL_id>").Append(SecurityElement.Escape(cells[0].Trim())).Append("</OL_id><Volume>")
                   .Append(SecurityElement.Escape(cells[1].Trim().Replace(',', '.'))).Append("</Volume></row>");
            }
            return xml.Append("</root>").ToString();
        }

        /// <summary> The plan rows that cannot be loaded, with their ErrorMessage </summary>
        internal DataRow[] CheckPlan(string yearMonth, string xml)
        {
            DataTable checkedRows = DataProvider.CheckOls(owner.ActivityId, yearMonth, DataProvider.ToSqlXml(xml));
            // A null result from the check counts as no errors, so the load goes ahead without
            // asking.
            return checkedRows == null ? new DataRow[0] : checkedRows.Select("ErrorMessage IS NOT NULL");
        }

        /// <summary> Loads the plans that pass the check and shows them; the row of counts Loaded and Skipped </summary>
        internal DataRow LoadPlan(string yearMonth, string xml)
        {
            DataTable result = DataProvider.LoadPlans(owner.ActivityId, yearMonth, DataProvider.ToSqlXml(xml));
            // The grid is reloaded before the counts are read, so the new plans are already on
            // screen when the counts are shown.
            LoadData();
            // Any exception from the load or from reading this row reaches the click handler,
            // which shows its message.
            return result.Rows[0];
        }

        private void buttonLoadPlan_Click(object sender, EventArgs e)
        {
            // A month must be chosen before the file is asked for.
            var yearMonth = comboMonth.SelectedItem as string;
            if (yearMonth == null)
            {
                XtraMessageBox.Show(Resource.FieldEmptyError, Resource.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            string xml;
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog() != DialogResult.OK) return;
                xml = PlanXml(System.IO.File.ReadAllLines(dialog.FileName));
            }
            // Null means a line without a separator, and the empty root means a file with no
            // non-blank line; either case stops the load before anything is sent.
            if (xml == null || xml == "<root></root>")
            {
                XtraMessageBox.Show(xml == null ? Resource.ClipboardParseError : Resource.ClipboardEmptyError, Resource.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DataRow[] errors = CheckPlan(yearMonth, xml);
            // Refused rows are listed one per line as outlet id, name and message, and only an
            // explicit Yes goes on to the load.
            if (errors.Length > 0 && XtraMessageBox.Show(string.Join(Environment.NewLine, errors.Select(r => r["OL_id"] + " " + r["OL_Name"] + ": " + r["ErrorMessage"]))
                + Environment.NewLine + Environment.NewLine + "Загрузить остальные строки?", Resource.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            DataRow counts;
            try
            {
                counts = LoadPlan(yearMonth, xml);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, Resource.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            XtraMessageBox.Show("Загружено: " + counts["Loaded"] + ", пропущено: " + counts["Skipped"], Resource.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary> Export takes every row: the filter is put aside until RestoreAfterExport </summary>
        public void PrepareToExport()
        {
            // The filter is saved before it is cleared, so that RestoreAfterExport can put it
            // back.
            savedFilter = bandedView.ActiveFilterString;
            bandedView.ActiveFilterString = string.Empty;
        }

        public void RestoreAfterExport()
        {
            bandedView.ActiveFilterString = savedFilter;
        }
    }
}
