/*
 * A DevExpress control where the user picks year, activity type and channel, then sees three tabs
 * filled from the static DataProvider: a plan/fact tree of areas and staff, a grid of initiatives,
 * and a MACO grid. LoadReport reads all three with the current Parameters. Saving initiatives,
 * setting them in work and saving an import each write through DataProvider and then call
 * LoadReport again, which also drops any unsaved import. An Excel import replaces the MACO grid's
 * data with the parsed rows until SaveImport writes the matched ones. Button actions go through
 * Run, which turns expected data and database errors into a warning box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using SyraRix.Reports.BudgetManagement.DataAccess;
using SyraRix.Reports.BudgetManagement.DataAccess.DataSets;
using SyraRix.Reports.BudgetManagement.Utility;
using SyraRix.Reports.BudgetManagement.Utility.Exceptions;

namespace SyraRix.Reports.BudgetManagement
{
    /// <summary>
    /// The budget screen: year, activity type and channel on top; a tab for each TabType: the area and staff tree with
    /// the budget and fact, the initiatives counted in the budget and set in work, the MACO with its import from Excel.
    /// </summary>
    public class BudgetManagementControl : XtraUserControl
    {
        /// <summary>
        /// The drawer of each value column of the tree.
        /// </summary>
        private static readonly Dictionary<string, string> ColumnDrawers = new Dictionary<string, string>
        {
            { "Budget", "UNSIGNED_Black" },
            { "Fact", "UNSIGNED_DarkBlue" },
            { "Progress", "PROGRESS_LightGreen_Black_C" },
            { "Deviation", "DEVIATION_IndianRed_Black" }
        };

        /// <summary>
        /// Asked for a draw function by the names in ColumnDrawers each time a tree cell with a
        /// value is painted.
        /// </summary>
        private readonly ReportDrawers drawers = new ReportDrawers();

        internal ComboBox cmbYear;
        internal ComboBox cmbActivity;
        internal ComboBox cmbChannel;
        internal ComboBox cmbRegion;
        internal XtraTabControl tabControl;
        internal TreeList treeBudget;
        internal GridControl gridInitiatives;
        internal GridView viewInitiatives;
        internal GridControl gridMACO;
        internal GridView viewMACO;
        internal Button btnSaveInitiatives;
        internal Button btnInWork;
        internal Button btnImport;
        internal Button btnSaveImport;
        internal Label lblStatus;

        /// <summary>
        /// The rows of the imported file until they are saved.
        /// </summary>
        internal ImportedData importedData;

        public BudgetManagementControl()
        {
            InitializeComponent();

            // The year list uses its Year column as both text and value, so SelectedValue is the
            // year number that Parameters and ImportFile read back.
            cmbYear.DisplayMember = cmbYear.ValueMember = "Year";
            cmbYear.DataSource = DataProvider.YearsList;
            cmbActivity.DisplayMember = "ActivityName";
            cmbActivity.ValueMember = "Activity_Type";
            cmbActivity.DataSource = DataProvider.ActivityList;
            cmbChannel.DisplayMember = "ChanelType";
            cmbChannel.ValueMember = "ChanelType_id";
            cmbChannel.DataSource = DataProvider.ChannelsList;
            // A blank first row is inserted so that index 0 means no region; FilterMACO filters
            // only when SelectedIndex is above 0.
            DataTable regions = DataProvider.AvailableRegions;
            regions.Rows.InsertAt(regions.NewRow(), 0);
            cmbRegion.DisplayMember = "Region_name";
            cmbRegion.ValueMember = "Region_id";
            cmbRegion.DataSource = regions;

            // Initiatives are changed from access level 1, MACO from level 2.
            int accessLevel = DataProvider.AccessLevel;
            btnSaveInitiatives.Enabled = btnInWork.Enabled = accessLevel >= 1;
            btnImport.Enabled = btnSaveImport.Enabled = accessLevel >= 2;
            lblStatus.Text = string.Format("Уровень пользователя: {0}; уровень доступа: {1}", DataProvider.UserLevel, accessLevel);

            treeBudget.CustomDrawNodeCell += treeBudget_CustomDrawNodeCell;
            // Changing the region only refilters the view of the table already bound to the MACO
            // grid; nothing is reloaded.
            cmbRegion.SelectedIndexChanged += (s, e) => FilterMACO();
        }

        public string Caption { get; set; }

        /// <summary>
        /// Built anew on every read from the combos as they are now, so a save sends the selection
        /// on screen at save time, not the one of the last load; CurrentDate is always today.
        /// </summary>
        internal BudgetParameters Parameters
        {
            get
            {
                return new BudgetParameters
                {
                    Year = Convert.ToInt32(cmbYear.SelectedValue),
                    ActivityType = (ActivityType)Convert.ToInt32(cmbActivity.SelectedValue),
                    Channel = Convert.ToInt32(cmbChannel.SelectedValue),
                    CurrentDate = DateTime.Today
                };
            }
        }

        /// <summary>
        /// Loads the tree, the initiatives and the MACO of the chosen year and activity type.
        /// </summary>
        internal void LoadReport()
        {
            // Read once so that the tree, the initiatives and the MACO are all loaded with the
            // same selection.
            BudgetParameters parameters = Parameters;
            // The old columns are cleared so the new data source creates its own; the loop below
            // then looks them up by field name and expects all six fields in the returned tree.
            treeBudget.Columns.Clear();
            treeBudget.DataSource = DataProvider.GetAreaAndStaffTree(parameters);
            foreach (var width in new[] { Tuple.Create("Name", 300), Tuple.Create("Area", 150), Tuple.Create("Budget", 110), Tuple.Create("Fact", 110),
                                          Tuple.Create("Progress", 170), Tuple.Create("Deviation", 200) })
            {
                treeBudget.Columns[width.Item1].Width = width.Item2;
            }
            treeBudget.ExpandAll();
            gridInitiatives.DataSource = DataProvider.GetInitiatives(parameters);
            // Any unsaved import is dropped here, and the MACO grid goes back to the database
            // rows.
            importedData = null;
            ShowMACO(DataProvider.GetMACO(parameters));
            // Reapplied because the newly bound table's view starts without the region filter.
            FilterMACO();
        }

        /// <summary>
        /// The MACO of the database and the imported rows have their own columns.
        /// </summary>
        private void ShowMACO(DataTable table)
        {
            gridMACO.DataSource = table;
            // The view's columns are rebuilt from whichever table is bound, since the database
            // table and ImportedData differ.
            viewMACO.PopulateColumns();
        }

        private void FilterMACO()
        {
            var table = gridMACO.DataSource as DataTable;
            if (table != null)
            {
                // Example: a region with Region_id 7 gives the filter "Region_id = 7", and the
                // blank row at index 0 clears it; the bound table must have a Region_id column, as
                // ImportedData does.
                table.DefaultView.RowFilter = cmbRegion.SelectedIndex > 0 ? "Region_id = " + Convert.ToInt32(cmbRegion.SelectedValue) : string.Empty;
            }
        }

        private void treeBudget_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            string drawerName;
            // Empty cells and cells of columns without an entry in ColumnDrawers, such as Name and
            // Area, keep the tree's own painting.
            if (e.CellValue == null || e.CellValue == DBNull.Value || !ColumnDrawers.TryGetValue(e.Column.FieldName, out drawerName))
            {
                return;
            }
            DrawFunction draw = drawers.GetDrawer(drawerName);
            if (draw != null)
            {
                // Handled takes the drawer's result, so default painting is skipped only when the
                // drawer reports that it drew the cell.
                e.Handled = draw((TreeList)sender, e, e.CellValue, e.Bounds);
            }
        }

        /// <summary>
        /// Sends the initiatives whose "in budget" mark was changed in the grid.
        /// </summary>
        internal void SaveInitiatives()
        {
            var table = (DataTable)gridInitiatives.DataSource;
            // Only rows edited since the load count, and they are split by their current IsBudget
            // value. Example: row 5 now checked and row 8 now unchecked send [5] as added and [8]
            // as removed; with no edits both arrays are empty.
            List<DataRow> changed = table.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Modified).ToList();
            DataProvider.UpdateInitiatives(Parameters,
                changed.Where(r => Convert.ToBoolean(r["IsBudget"])).Select(r => Convert.ToInt32(r["Initiative_id"])).ToArray(),
                changed.Where(r => !Convert.ToBoolean(r["IsBudget"])).Select(r => Convert.ToInt32(r["Initiative_id"])).ToArray());
            // The reload binds a new table, so the rows just sent do not count as changed on the
            // next save.
            LoadReport();
        }

        /// <summary>
        /// Sets the selected initiatives in work.
        /// </summary>
        internal void SetSelectedInWork()
        {
            // GetSelectedRows gives view row handles (multi-select is on), turned into initiative
            // ids; with nothing selected an empty array is sent.
            int[] ids = viewInitiatives.GetSelectedRows().Select(h => Convert.ToInt32(viewInitiatives.GetRowCellValue(h, "Initiative_id"))).ToArray();
            DataProvider.MoveBudgetInWork(Parameters, ids);
            LoadReport();
        }

        /// <summary>
        /// Reads the budget file, chooses its year and matches its regions and SKUs; the rows are shown until saved.
        /// Returns the number of rows that match no region or product.
        /// </summary>
        internal int ImportFile(string fileName)
        {
            var data = new ImportedData();
            // ReadFile fills data from the sheet and returns the year that the file is for.
            int year = Utility.Utility.ReadFile(fileName, data);
            // If that year is not in the bound list, the value read back differs and the import
            // stops before anything is shown; the year combo may still have moved, and later saves
            // use whatever it shows.
            cmbYear.SelectedValue = year;
            if (Convert.ToInt32(cmbYear.SelectedValue) != year)
            {
                throw new WrongFormatException(string.Format("Нет бюджета на {0} год", year));
            }
            // The upper-cased name maps from ToMapping are used here; afterwards a row whose
            // Region_id or Product_Id is still null counts as unmatched.
            Utility.Utility.MatchRecords(data, ToMapping(DataProvider.RegionMapping), ToMapping(DataProvider.SKUMapping));
            // Assigned only after the year check and matching succeed, so a failed import leaves
            // the previous rows and grid as they were.
            importedData = data;
            ShowMACO(data.Data);
            FilterMACO();
            int unmatched = Unmatched.Count();
            lblStatus.Text = string.Format("Загружено строк: {0}, не сопоставлено: {1}", data.Data.Rows.Count, unmatched);
            return unmatched;
        }

        private IEnumerable<ImportedData.DataRow> Unmatched
        {
            // Reads importedData, so it needs a successful ImportFile since the last LoadReport;
            // otherwise importedData is null.
            get { return importedData.Data.Rows.Cast<ImportedData.DataRow>().Where(r => r.IsRegion_idNull() || r.IsProduct_IdNull()); }
        }

        /// <summary>
        /// Writes the matched imported rows as the MACO of the year; the unmatched ones stay in the grid.
        /// </summary>
        internal int SaveImport()
        {
            // Materialized once so the filter does not run again for each row; Contains compares
            // row references. Example: 10 rows with 2 unmatched give 8 UpdateMACO calls and report
            // 8 saved, 2 skipped.
            List<ImportedData.DataRow> unmatched = Unmatched.ToList();
            int saved = 0;
            foreach (ImportedData.DataRow row in importedData.Data.Rows)
            {
                if (!unmatched.Contains(row))
                {
                    DataProvider.UpdateMACO(Parameters, row);
                    saved++;
                }
            }
            // LoadReport clears importedData and rebinds the grid to the database MACO, so
            // afterwards no imported row is shown, unmatched ones included.
            LoadReport();
            lblStatus.Text = string.Format("Сохранено строк: {0}, пропущено несопоставленных: {1}", saved, unmatched.Count);
            return saved;
        }

        /// <summary>
        /// Name (first column, upper case) to the id and name (second and third columns) that it stands for.
        /// </summary>
        internal static Dictionary<string, KeyValuePair<int, string>> ToMapping(DataTable table)
        {
            var mapping = new Dictionary<string, KeyValuePair<int, string>>();
            foreach (DataRow row in table.Rows)
            {
                // Keys are upper-cased with the current culture, and a later row with the same
                // name overwrites an earlier one. Example: a row ("North", 3, "North area") gives
                // key "NORTH" → (3, "North area").
                mapping[row[0].ToString().ToUpper()] = new KeyValuePair<int, string>(Convert.ToInt32(row[1]), row[2].ToString());
            }
            return mapping;
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // The data access layer wraps the database's error in a plain Exception: the procedure's message is inside.
                Exception shown = ex.InnerException is SqlException ? ex.InnerException : ex;
                // Only these kinds become a warning box; any other exception is rethrown with its
                // stack to the click handler that called Run.
                if (!(shown is WrongFormatException || shown is FormatException || shown is SqlException || shown is InvalidOperationException))
                {
                    throw;
                }
                // A SqlException's Message repeats its error once per copy the client got: the first one is shown.
                XtraMessageBox.Show(shown is SqlException ? ((SqlException)shown).Errors[0].Message : shown.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // The dialog is disposed after use, and the count of unmatched rows that ImportFile
            // returns is not used here.
            using (var dialog = new OpenFileDialog { Filter = "Excel (*.xlsx)|*.xlsx" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Run(() => ImportFile(dialog.FileName));
                }
            }
        }

        /// <summary>
        /// Builds the controls in code. Fill controls are added before their bars because WinForms
        /// docks the last added control first, so the bars and status label take their edges and
        /// the fill gets the rest.
        /// </summary>
        private void InitializeComponent()
        {
            cmbYear = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
            cmbActivity = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
            cmbChannel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
            var btnLoad = new Button { Text = "Загрузить", AutoSize = true };
            btnLoad.Click += (s, e) => Run(LoadReport);
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            top.Controls.AddRange(new Control[] { new Label { Text = "Год", AutoSize = true }, cmbYear, new Label { Text = "Тип активности", AutoSize = true },
                                                  cmbActivity, new Label { Text = "Канал", AutoSize = true }, cmbChannel, btnLoad });

            treeBudget = new TreeList { Dock = DockStyle.Fill, KeyFieldName = "ID", ParentFieldName = "ParentID" };

            gridInitiatives = new GridControl { Dock = DockStyle.Fill };
            viewInitiatives = new GridView(gridInitiatives);
            viewInitiatives.OptionsSelection.MultiSelect = true;
            gridInitiatives.MainView = viewInitiatives;
            btnSaveInitiatives = new Button { Text = "Сохранить бюджет", AutoSize = true };
            btnSaveInitiatives.Click += (s, e) => Run(SaveInitiatives);
            btnInWork = new Button { Text = "Передать в работу", AutoSize = true };
            btnInWork.Click += (s, e) => Run(SetSelectedInWork);
            var initiativesBar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            initiativesBar.Controls.AddRange(new Control[] { btnSaveInitiatives, btnInWork });

            gridMACO = new GridControl { Dock = DockStyle.Fill };
            viewMACO = new GridView(gridMACO);
            gridMACO.MainView = viewMACO;
            cmbRegion = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
            btnImport = new Button { Text = "Импорт из Excel...", AutoSize = true };
            btnImport.Click += btnImport_Click;
            btnSaveImport = new Button { Text = "Сохранить MACO", AutoSize = true };
            btnSaveImport.Click += (s, e) => Run(() => SaveImport());
            var macoBar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            macoBar.Controls.AddRange(new Control[] { new Label { Text = "Регион", AutoSize = true }, cmbRegion, btnImport, btnSaveImport });

            tabControl = new XtraTabControl { Dock = DockStyle.Fill };
            XtraTabPage treePage = tabControl.TabPages.Add("План / факт");
            treePage.Controls.Add(treeBudget);
            XtraTabPage initiativesPage = tabControl.TabPages.Add("Формирование бюджета");
            initiativesPage.Controls.Add(gridInitiatives);
            initiativesPage.Controls.Add(initiativesBar);
            XtraTabPage macoPage = tabControl.TabPages.Add("MACO");
            macoPage.Controls.Add(gridMACO);
            macoPage.Controls.Add(macoBar);

            lblStatus = new Label { Dock = DockStyle.Bottom, Height = 22 };
            Controls.Add(tabControl);
            Controls.Add(top);
            Controls.Add(lblStatus);
            Dock = DockStyle.Fill;
        }
    }
}
