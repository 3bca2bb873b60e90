/*
 * Hosts three tabs: cascaded aims, POCs with problems, and reference lists. Every user action goes
 * through Run, which shows any exception in an error box instead of letting it escape. The aims
 * tab loads, validates, saves, confirms and deletes aims through new CascadedAimsDataProvider
 * instances and reloads the grid after each change. The POC tab binds the provider's "POC" table
 * for a period and route. The reference tab picks a list by name, offers its columns and distinct
 * values as a filter, and loads the list with that filter expression. Grids can be exported to xls
 * through NPOI or printed from their displayed values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Ixvonex.Reports.RPI.Authentication;
using Ixvonex.Reports.RPI.Common;
using Ixvonex.Reports.RPI.DataProvider.Entities;
using Ixvonex.Reports.RPI.DataProvider.Providers;
using Ixvonex.Reports.RPI.Localization;

namespace Ixvonex.Reports.RPI.Main
{
    /// <summary>
    /// Main control of the RPI module: cascaded aims, the list of POCs with problems and the reference lists
    /// </summary>
    public class RPIMainControl : UserControl
    {
        #region Private Data

        private AimsDataSet _aims;
        private DataGridView _aimsGrid, _pocGrid, _lookupGrid;
        private Label _userLabel;
        private DateTimePicker _pocFrom, _pocTo;
        private ComboBox _pocRoute, _lookupName, _filterColumn, _filterValue;
        private DataTable _lookupTable;
        private TreeView _regionsTree;

        /// <summary>
        /// Reference lists by name: each loads its provider's list with the filter expression typed by the user
        /// </summary>
        private Dictionary<string, Func<string, object>> _lookups = new Dictionary<string, Func<string, object>>
        {
            { "KPI", filter => new KPIDataProvider().GetList(filter) },
            { "DSM", filter => new DSMDataProvider().GetList(filter) },
            { "Merchandisers", filter => new MerchandisersDataProvider().GetList(filter) },
            { "Routes", filter => new RoutesDataProvider().GetList(filter) },
            { "Route names", filter => new RoutesDataProvider().GetNamesList(filter) },
            { "Outlet groups", filter => new OutletGroupsDataProvider().GetList(filter) },
            { "Outlet types", filter => new OutletTypesDataProvider().GetList(filter) },
            { "Outlet subtypes", filter => new OutletSubTypesDataProvider().GetList(filter) },
            { "Product combine", filter => new ProductCombineDataProvider().GetList(filter) },
            { "Global lookup", filter => new GlobalLookupDataProvider().GetList(filter) },
            { "Territory", filter => FilteredTerritory(filter) }
        };

        /// <summary>
        /// The unfiltered table of each reference list, whose columns and values the filter offers
        /// </summary>
        private Dictionary<string, Func<DataTable>> _lookupTables = new Dictionary<string, Func<DataTable>>
        {
            { "KPI", () => new KPIDataProvider().GetData().KPI },
            { "DSM", () => new DSMDataProvider().GetData().DSM },
            { "Merchandisers", () => new MerchandisersDataProvider().GetData().Merchandiser },
            { "Routes", () => new RoutesDataProvider().GetData().Route },
            { "Route names", () => new RoutesDataProvider().GetData().Route },
            { "Outlet groups", () => new OutletGroupsDataProvider().GetData().OutletGroup },
            { "Outlet types", () => new OutletTypesDataProvider().GetData().OutletType },
            { "Outlet subtypes", () => new OutletSubTypesDataProvider().GetData().OutletSubType },
            { "Product combine", () => new ProductCombineDataProvider().GetData().ProductCombine },
            { "Global lookup", () => new GlobalLookupDataProvider().GetData().GlobalLookup },
            { "Territory", () => new RegionsDataProvider().GetTerritoryData() }
        };

        #endregion

        /// <summary>
        /// The pages are created here because they assign the grid, combo and tree fields; OnLoad
        /// fills those fields with data later, so the pages must exist first.
        /// </summary>
        public RPIMainControl()
        {
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(CreateAimsPage());
            tabs.TabPages.Add(CreatePOCPage());
            tabs.TabPages.Add(CreateLookupsPage());
            Controls.Add(tabs);
        }

        /// <summary>
        /// Two separate Run calls, so a failure reading the user information does not stop the data
        /// load, and the other way round.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Run(delegate
            {
                _userLabel.Text = string.Format("{0}: {1} ({2})", Resource.Information, AuthenticationManager.Instance.CurrentUserLevel, AuthenticationManager.Instance.CurrentUserRole);
            });
            Run(delegate
            {
                LoadAims(false);
                // The -1 route is the any-value entry; LoadPOC treats a negative route id as all
                // routes.
                _pocRoute.Items.Add(new KeyValuePair<long, string>(-1, Resource.ComboBoxItemAnyValueText));
                foreach (RouteEntity route in new RoutesDataProvider().GetList() ?? new List<RouteEntity>())
                {
                    _pocRoute.Items.Add(new KeyValuePair<long, string>(route.Id, route.Name));
                }
                // The items are KeyValuePairs, so "Value" makes the combo show the route name
                // while the Key holds the id.
                _pocRoute.DisplayMember = "Value";
                _pocRoute.SelectedIndex = 0;
                TreeNode[] nodes = new RegionsDataProvider().GetTree();
                if (nodes != null)
                {
                    _regionsTree.Nodes.AddRange(nodes);
                }
                // Done last: selecting the first list raises SelectedIndexChanged, which loads
                // that list's unfiltered table for the filter combos.
                _lookupName.SelectedIndex = 0;
            });
        }

        #region Cascaded aims

        /// <summary>
        /// Loads all aims, or only the aims of focused SKUs, into the aims grid
        /// </summary>
        internal AimsDataSet LoadAims(bool focusedSKUOnly)
        {
            // A provider's table mapping joins one adapter only, so every call takes a new provider.
            _aims = focusedSKUOnly ? new CascadedAimsDataProvider().GetAimsFilteredByFocusedSKU() : new CascadedAimsDataProvider().GetData();
            // Bind hides every column without a localized caption; the field keeps the set that
            // was loaded last.
            Bind(_aimsGrid, _aims.Aim);
            return _aims;
        }

        /// <summary>
        /// Checks a new aim: a valid period, a defined aim type and no identical aim stored.
        /// </summary>
        /// <param name="aim">New aim</param>
        /// <param name="crossed">Stored aims crossing the new one</param>
        /// <returns>Null if the aim can be saved, the reason otherwise</returns>
        internal string ValidateAim(CascadedAimEntity aim, out AimsDataSet crossed)
        {
            // crossed stays null on every rejection; NewAim reads it only when the result is null.
            crossed = null;
            if (!DateHelper.ValidatePeriod(aim.DateStartPeriod, aim.DateEndPeriod))
            {
                return Resource.IncorrectFromToDates;
            }
            // Catches the form's any-value aim type (-1) as well as unset ids.
            if (aim.KPITypeId <= 0)
            {
                return Resource.KPITypeHasNotBeenDefined;
            }
            // A stored identical aim blocks saving. Crossing aims are only returned, and the
            // caller decides whether to go on.
            if (new CascadedAimsDataProvider().GetIdenticalAims(aim).Aim.Rows.Count > 0)
            {
                return Resource.ReportExists;
            }
            crossed = new CascadedAimsDataProvider().GetCrossedAims(aim);
            return null;
        }

        /// <summary>
        /// Saves a new aim created by the current user
        /// </summary>
        internal void SaveNewAim(CascadedAimEntity aim)
        {
            // A new, empty set holds only this row, in the Added state, so UpdateData gets just
            // the insert.
            AimsDataSet.AimDataTable table = new AimsDataSet().Aim;
            DataRow row = table.NewRow();
            row["DateAddedColumn"] = DateTime.Now;
            // DateTime.MinValue is the form's marker for an unticked date and is stored as a
            // database null, which ApproveAimStart checks for.
            row["DateStartPeriodColumn"] = aim.DateStartPeriod == DateTime.MinValue ? (object)DBNull.Value : aim.DateStartPeriod;
            row["DateEndPeriodColumn"] = aim.DateEndPeriod == DateTime.MinValue ? (object)DBNull.Value : aim.DateEndPeriod;
            row["IsStartDateApprovedColumn"] = aim.IsStartDateApproved;
            row["IsEndDateApprovedColumn"] = aim.IsEndDateApproved;
            row["CreatedUserIdColumn"] = AuthenticationManager.Instance.CurrentUserId;
            row["RegionIdColumn"] = aim.RegionId;
            row["DistrictIdColumn"] = aim.DistrictId;
            row["CityIdColumn"] = aim.CityId;
            row["DSMIdColumn"] = aim.DSMId;
            row["SupervisorIdColumn"] = aim.SupervisorId;
            row["SettlementIdColumn"] = aim.SettlementId;
            row["ProximityIdColumn"] = aim.ProximityId;
            row["ProductCnIdColumn"] = aim.ProductCnId;
            row["IsFocusedColumn"] = aim.IsFocused;
            row["OLTypeIdColumn"] = aim.OlTypeId;
            row["OLSubTypeIdColumn"] = aim.OlSubTypeId;
            row["OLGroupIdColumn"] = aim.OlGroupId;
            row["KPITypeIdColumn"] = aim.KPITypeId;
            row["KPIValueColumn"] = aim.KPIValue;
            table.Rows.Add(row);
            new CascadedAimsDataProvider().UpdateData(table);
        }

        /// <summary>
        /// Confirms the start of an aim; only a set start date from today on can be confirmed
        /// </summary>
        /// <returns>Null if confirmed, the reason otherwise</returns>
        internal string ApproveAimStart(DataRow aim)
        {
            // Checked before the cast, because casting DBNull to DateTime would throw.
            if (aim["DateStartPeriodColumn"] is DBNull)
            {
                return Resource.PeriodStartDateIsNotSet;
            }
            if (DateHelper.IsYearMonthDayLess((DateTime)aim["DateStartPeriodColumn"], DateTime.Now))
            {
                return Resource.CannotApprovePeriodStartDateLessThanNow;
            }
            // The grid's own row is edited in place, and its whole bound table goes to UpdateData;
            // ShowResult then reloads the grid.
            aim["IsStartDateApprovedColumn"] = true;
            aim["DateApproveStartPeriodColumn"] = DateTime.Now;
            aim["ApprovedUserIdColumn"] = AuthenticationManager.Instance.CurrentUserId;
            new CascadedAimsDataProvider().UpdateData((AimsDataSet.AimDataTable)aim.Table);
            return null;
        }

        /// <summary>
        /// Deletes an aim; a confirmed aim cannot be deleted
        /// </summary>
        /// <returns>Null if deleted, the reason otherwise</returns>
        internal string DeleteAim(DataRow aim)
        {
            // A null approval flag counts as not approved, so such an aim can be deleted.
            if (!(aim["IsStartDateApprovedColumn"] is DBNull) && (bool)aim["IsStartDateApprovedColumn"])
            {
                return Resource.CannotDeleteApprovedAimMsg;
            }
            // The table is taken before Delete and passed to the provider with the row marked for
            // deletion; a new provider is used, as in every other call here.
            AimsDataSet.AimDataTable table = (AimsDataSet.AimDataTable)aim.Table;
            aim.Delete();
            new CascadedAimsDataProvider().UpdateData(table);
            return null;
        }

        private TabPage CreateAimsPage()
        {
            // The Fill grid is added first, so the docked bar and label take their edges before
            // the grid takes the space left.
            TabPage page = new TabPage(Resource.CascadedAimsModule);
            _aimsGrid = CreateGrid();
            _userLabel = new Label { Dock = DockStyle.Bottom, Height = 20 };
            ToolStrip bar = new ToolStrip();
            bar.Items.Add(Resource.RefreshAimButton, null, delegate { Run(delegate { LoadAims(false); }); });
            bar.Items.Add(Resource.RefreshFocusedSKUListButton, null, delegate { Run(delegate { LoadAims(true); }); });
            bar.Items.Add(Resource.NewAimButton, null, delegate { Run(NewAim); });
            bar.Items.Add(Resource.SetAimStartDateButton, null, delegate
            {
                // FocusedAim returns null when no row is current; ShowResult reloads the aims
                // whether or not the approval failed.
                Run(delegate { ShowResult(ApproveAimStart(FocusedAim()), Resource.ApproveErrorFormCaption); });
            });
            bar.Items.Add(Resource.DeleteAimButton, null, delegate { Run(DeleteFocusedAim); });
            AddExportAndPrint(bar, _aimsGrid);
            page.Controls.Add(_aimsGrid);
            page.Controls.Add(bar);
            page.Controls.Add(_userLabel);
            return page;
        }

        private void NewAim()
        {
            using (AimEditForm form = new AimEditForm())
            {
                // A rejected aim keeps the form open for correction.
                form.FormClosing += delegate(object sender, FormClosingEventArgs e)
                {
                    // Cancel or closing the window skips validation and closes the form.
                    if (form.DialogResult != DialogResult.OK)
                    {
                        return;
                    }
                    AimsDataSet crossed;
                    // Validation runs here rather than after ShowDialog, so setting e.Cancel keeps
                    // the form open with the user's input for correction.
                    string error = ValidateAim(form.Aim, out crossed);
                    if (error != null)
                    {
                        MessageBox.Show(form, error, Resource.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;
                    }
                    else if (crossed.Aim.Rows.Count > 0 && MessageBox.Show(form, string.Format("{0}: {1}", Resource.CascadedAimsModule, crossed.Aim.Rows.Count),
                        Resource.Information, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        e.Cancel = true;
                    }
                };
                // Reached only after the FormClosing checks passed; Aim is read again and builds
                // an entity from the same control values that were validated.
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    SaveNewAim(form.Aim);
                    LoadAims(false);
                }
            }
        }

        private void DeleteFocusedAim()
        {
            DataRow aim = FocusedAim();
            // Nothing happens without a current row or when the user does not confirm.
            if (aim != null && MessageBox.Show(this, Resource.DeleteAimConfirmationMsg, Resource.DeleteAimConfirmationFormCaption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ShowResult(DeleteAim(aim), Resource.ErrorDeleteAimFormCaption);
            }
        }

        private DataRow FocusedAim()
        {
            // Null when no row is current or the row is not backed by a DataRowView, that is, when
            // the grid is not bound to a DataTable.
            DataRowView view = _aimsGrid.CurrentRow == null ? null : _aimsGrid.CurrentRow.DataBoundItem as DataRowView;
            return view == null ? null : view.Row;
        }

        private void ShowResult(string error, string caption)
        {
            if (error != null)
            {
                MessageBox.Show(this, error, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The grid is reloaded even after an error, so it shows the stored state.
            LoadAims(false);
        }

        #endregion

        #region POC with problems

        /// <summary>
        /// Loads the POCs with problems of a period and route (negative for all routes)
        /// </summary>
        /// <returns>Null if loaded, the reason otherwise</returns>
        internal string LoadPOC(DateTime lowerDate, DateTime upperDate, long routeId)
        {
            // A rejected period returns its reason before any query runs, and the grid keeps its
            // previous data.
            if (!DateHelper.ValidatePeriod(lowerDate, upperDate))
            {
                return Resource.IncorrectFromToDates;
            }
            // Bind shows only the POC columns that have a localized caption.
            Bind(_pocGrid, new POCWithProblemsDataProvider().GetData(lowerDate, upperDate, routeId).Tables["POC"]);
            return null;
        }

        private TabPage CreatePOCPage()
        {
            TabPage page = new TabPage(Resource.ListOfPOCWithProblemsReport);
            _pocGrid = CreateGrid();
            _pocGrid.Name = "pocGrid";
            // The default "from" date is the first day of the previous month; in January,
            // AddMonths(-1) moves it into December of the year before.
            _pocFrom = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 100, Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1) };
            _pocTo = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 100, Value = DateTime.Today };
            _pocRoute = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            Button refresh = new Button { Text = Resource.RefreshDataButton, AutoSize = true };
            refresh.Click += delegate
            {
                Run(delegate
                {
                    // No selection means all routes, the same as the -1 entry.
                    long routeId = _pocRoute.SelectedItem == null ? -1 : ((KeyValuePair<long, string>)_pocRoute.SelectedItem).Key;
                    string error = LoadPOC(_pocFrom.Value, _pocTo.Value, routeId);
                    if (error != null)
                    {
                        MessageBox.Show(this, error, Resource.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                });
            };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            panel.Controls.AddRange(new Control[] {
                new Label { Text = Resource.LabelStartPeriodText, AutoSize = true }, _pocFrom,
                new Label { Text = Resource.LabelEndPeriodText, AutoSize = true }, _pocTo,
                new Label { Text = Resource.RouteLabelText, AutoSize = true }, _pocRoute, refresh });
            // Docking follows the order of adding: the grid fills what remains, and the bar, added
            // last, sits above the panel.
            ToolStrip bar = new ToolStrip();
            AddExportAndPrint(bar, _pocGrid);
            page.Controls.Add(_pocGrid);
            page.Controls.Add(panel);
            page.Controls.Add(bar);
            return page;
        }

        #endregion

        #region Reference lists

        /// <summary>
        /// Loads a reference list by name with a filter expression over its DataSet columns
        /// </summary>
        internal object LoadLookup(string name, string filterExpression)
        {
            // An unknown name throws KeyNotFoundException, which Run shows. The result is whatever
            // the list returns, such as an entity list or the Territory DataView. Only captions
            // are set, so unlike Bind every column stays visible.
            object list = _lookups[name](filterExpression);
            _lookupGrid.DataSource = list;
            SetCaptions(_lookupGrid);
            return list;
        }

        private static DataView FilteredTerritory(string filterExpression)
        {
            // An empty RowFilter shows every row, so an empty expression means no filter; an
            // invalid expression throws when it is assigned.
            DataView view = new RegionsDataProvider().GetTerritoryData().DefaultView;
            view.RowFilter = filterExpression;
            return view;
        }

        private TabPage CreateLookupsPage()
        {
            TabPage page = new TabPage("Справочники");
            _regionsTree = new TreeView { Dock = DockStyle.Left, Width = 240 };
            _lookupGrid = CreateGrid();
            _lookupGrid.Name = "lookupGrid";
            _lookupName = new ComboBox { Name = "lookupName", DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            // The list names come from the _lookups keys. FillFilterColumns indexes _lookupTables
            // with the same name, so both dictionaries must carry every key.
            _lookupName.Items.AddRange(new List<string>(_lookups.Keys).ToArray());
            _filterColumn = new ComboBox { Name = "filterColumn", DropDownStyle = ComboBoxStyle.DropDownList, Width = 180, DisplayMember = "Value" };
            _filterValue = new ComboBox { Name = "filterValue", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            // Choosing a list loads its whole table through Run; choosing a column only reads the
            // table already held, so it needs no Run.
            _lookupName.SelectedIndexChanged += delegate { Run(FillFilterColumns); };
            _filterColumn.SelectedIndexChanged += delegate { FillFilterValues(); };
            Button load = new Button { Text = Resource.RefreshDataButton, AutoSize = true };
            load.Click += delegate { Run(delegate { LoadLookup((string)_lookupName.SelectedItem, LookupFilter()); }); };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            panel.Controls.AddRange(new Control[] { _lookupName, _filterColumn, _filterValue, load });
            page.Controls.Add(_lookupGrid);
            page.Controls.Add(_regionsTree);
            page.Controls.Add(panel);
            return page;
        }

        /// <summary>
        /// The columns of the chosen list (by their captions), the first meaning no filter
        /// </summary>
        private void FillFilterColumns()
        {
            // Loads the chosen list's whole table and keeps it in _lookupTable, where
            // FillFilterValues later reads the distinct values.
            _lookupTable = _lookupTables[(string)_lookupName.SelectedItem]();
            _filterColumn.Items.Clear();
            _filterColumn.Items.Add(new KeyValuePair<string, string>(null, Resource.ComboBoxItemAnyValueText));
            foreach (DataColumn column in _lookupTable.Columns)
            {
                // The Key is the DataSet column name used in the filter; the caption falls back to
                // the name with every "Column" removed, for example "RouteIdColumn" shows as
                // "RouteId".
                _filterColumn.Items.Add(new KeyValuePair<string, string>(column.ColumnName, LocalizationProvider.GetText(column.ColumnName) ?? column.ColumnName.Replace("Column", string.Empty)));
            }
            // Selecting the null-key first item raises FillFilterValues, which then empties the
            // value combo.
            _filterColumn.SelectedIndex = 0;
        }

        /// <summary>
        /// The distinct values of the chosen column
        /// </summary>
        private void FillFilterValues()
        {
            _filterValue.Items.Clear();
            string column = _filterColumn.SelectedItem == null ? null : ((KeyValuePair<string, string>)_filterColumn.SelectedItem).Key;
            if (column == null)
            {
                return;
            }
            // Database nulls are dropped, duplicates are merged by boxed equality and the rest are
            // sorted; for example, values 3, 1, 3 and null give 1, 3. The values of one column
            // share a type, so they can be compared.
            _filterValue.Items.AddRange(_lookupTable.Rows.Cast<DataRow>().Select(r => r[column]).Where(v => !(v is DBNull)).Distinct().OrderBy(v => v).ToArray());
            if (_filterValue.Items.Count > 0)
            {
                _filterValue.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The filter expression of the chosen column and value; empty when none is chosen
        /// </summary>
        private string LookupFilter()
        {
            string column = _filterColumn.SelectedItem == null ? null : ((KeyValuePair<string, string>)_filterColumn.SelectedItem).Key;
            // Without both a column and a value the filter is empty, and the list loads
            // unfiltered.
            if (column == null || _filterValue.SelectedItem == null)
            {
                return string.Empty;
            }
            return FilterExpression(column, _filterValue.SelectedItem);
        }

        /// <summary>
        /// DataView syntax for column = value: text quoted, dates in #, numbers invariant
        /// </summary>
        internal static string FilterExpression(string column, object value)
        {
            // For example, "O'Neil" gives 'O''Neil'; a DateTime gives #MM/dd/yyyy HH:mm:ss# in the
            // invariant culture; the decimal 1.5 gives 1.5 in any culture; so ("CityIdColumn", 7)
            // gives "[CityIdColumn] = 7".
            string text = value is string ? "'" + ((string)value).Replace("'", "''") + "'"
                : value is DateTime ? "#" + ((DateTime)value).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#"
                : Convert.ToString(value, CultureInfo.InvariantCulture);
            return string.Format("[{0}] = {1}", column, text);
        }

        #endregion

        #region Export and print

        private void AddExportAndPrint(ToolStrip bar, DataGridView grid)
        {
            // Flow layout lets the buttons wrap instead of overflowing when the bar is narrow.
            bar.LayoutStyle = ToolStripLayoutStyle.Flow;
            bar.Items.Add(Resource.ExportToExcelButton, null, delegate
            {
                Run(delegate
                {
                    string path = FileHelper.SelectFilePath(ExportToType.Xls);
                    // An empty path skips the export.
                    if (path.Length > 0)
                    {
                        ExportToExcel(grid, path);
                    }
                });
            });
            bar.Items.Add(Resource.PrintButton, null, delegate
            {
                Run(delegate
                {
                    // A new document is built on each click, so the preview shows the grid as it
                    // is now, and the dialog is disposed afterwards.
                    using (PrintPreviewDialog preview = new PrintPreviewDialog { Document = CreatePrintDocument(grid), Width = 900, Height = 700 })
                    {
                        preview.ShowDialog(this);
                    }
                });
            });
        }

        /// <summary>
        /// The grid's visible columns: captions, then the rows as shown
        /// </summary>
        private static List<string[]> VisibleRows(DataGridView grid)
        {
            // Hidden columns are left out and the rest are ordered by DisplayIndex, as on screen;
            // the header row comes first, followed by each cell's formatted text.
            List<DataGridViewColumn> columns = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            List<string[]> rows = new List<string[]> { columns.Select(c => c.HeaderText).ToArray() };
            foreach (DataGridViewRow row in grid.Rows)
            {
                rows.Add(columns.Select(c => Convert.ToString(row.Cells[c.Index].FormattedValue)).ToArray());
            }
            return rows;
        }

        /// <summary>
        /// Writes the grid as shown to an Excel (xls) file
        /// </summary>
        internal static void ExportToExcel(DataGridView grid, string path)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("Report");
            List<string[]> rows = VisibleRows(grid);
            // The same filter and order as VisibleRows, so columns[j] is the column of rows[i][j].
            List<DataGridViewColumn> columns = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            ICellStyle dateStyle = book.CreateCellStyle();
            dateStyle.DataFormat = HSSFDataFormat.GetBuiltinFormat("m/d/yy");
            for (int i = 0; i < rows.Count; i++)
            {
                IRow row = sheet.CreateRow(i);
                for (int j = 0; j < rows[i].Length; j++)
                {
                    // Numbers and dates are written as such, the rest as shown
                    ICell cell = row.CreateCell(j);
                    // Row 0 is the header. Sheet row i is grid row i - 1; that holds because
                    // CreateGrid turns off the new-row placeholder, leaving only data rows in
                    // grid.Rows.
                    object value = i == 0 ? null : grid.Rows[i - 1].Cells[columns[j].Index].Value;
                    // Dates get the built-in m/d/yy format, and int and decimal become numeric
                    // cells; everything else, long and bool included, is written as the displayed
                    // text.
                    if (value is DateTime)
                    {
                        cell.SetCellValue((DateTime)value);
                        cell.CellStyle = dateStyle;
                    }
                    else if (value is int || value is decimal)
                    {
                        cell.SetCellValue(Convert.ToDouble(value));
                    }
                    else
                    {
                        cell.SetCellValue(rows[i][j]);
                    }
                }
            }
            // File.Create overwrites an existing file at the path.
            using (FileStream file = File.Create(path))
            {
                book.Write(file);
            }
        }

        /// <summary>
        /// Prints the grid as shown, a line per row, over as many pages as needed
        /// </summary>
        internal static PrintDocument CreatePrintDocument(DataGridView grid)
        {
            // The rows are captured now, so later grid changes do not reach this document.
            List<string[]> rows = VisibleRows(grid);
            PrintDocument document = new PrintDocument { DocumentName = grid.Parent == null ? "RPI" : grid.Parent.Text };
            document.DefaultPageSettings.Landscape = true;
            // next is shared by all PrintPage calls and carries the first unprinted row from page
            // to page. BeginPrint resets it, so printing after a preview starts again from row 0.
            int next = 0;
            document.BeginPrint += delegate { next = 0; };
            document.PrintPage += delegate(object sender, PrintPageEventArgs e)
            {
                using (Font font = new Font(System.Drawing.FontFamily.GenericSansSerif, 8))
                {
                    // The column width uses integer division, for example 1000 / 3 = 333; Math.Max
                    // avoids dividing by zero when no column is visible. The line height is the
                    // font height plus 2.
                    float width = e.MarginBounds.Width / Math.Max(1, rows[0].Length), height = font.GetHeight(e.Graphics) + 2, y = e.MarginBounds.Top;
                    for (; next < rows.Count && y + height <= e.MarginBounds.Bottom; next++, y += height)
                    {
                        for (int j = 0; j < rows[next].Length; j++)
                        {
                            // Each cell is clipped to its column, with 4 points left as a gap.
                            e.Graphics.DrawString(rows[next][j], font, Brushes.Black, new RectangleF(e.MarginBounds.Left + j * width, y, width - 4, height));
                        }
                    }
                }
                // Another page is requested while any row has not been drawn.
                e.HasMorePages = next < rows.Count;
            };
            return document;
        }

        #endregion

        #region Helpers

        private static DataGridView CreateGrid()
        {
            // Read-only, with no adding or deleting of rows, so grid.Rows matches the bound data,
            // which ExportToExcel relies on.
            return new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        }

        /// <summary>
        /// Shows a report table: only the columns that have a localized caption
        /// </summary>
        private static void Bind(DataGridView grid, DataTable table)
        {
            // Assigning the DataSource generates the columns first; the loops below then caption
            // them and hide every column whose DataPropertyName has no localized text.
            grid.DataSource = table;
            SetCaptions(grid);
            foreach (DataGridViewColumn column in grid.Columns)
            {
                column.Visible = LocalizationProvider.GetText(column.DataPropertyName) != null;
            }
        }

        /// <summary>
        /// Column captions are the localized texts named like the DataSet columns
        /// </summary>
        private static void SetCaptions(DataGridView grid)
        {
            foreach (DataGridViewColumn column in grid.Columns)
            {
                // Columns without a localized text keep their generated header.
                string text = LocalizationProvider.GetText(column.DataPropertyName);
                if (text != null)
                {
                    column.HeaderText = text;
                }
            }
        }

        /// <summary>
        /// Runs a user action; a failure is shown in an error box
        /// </summary>
        private void Run(MethodInvoker action)
        {
            try
            {
                // The wait cursor is set inside try, so finally always restores the default
                // cursor, whether the action succeeded or threw.
                Cursor = Cursors.WaitCursor;
                action();
            }
            catch (Exception ex)
            {
                // Only the exception message is shown, and the control stays usable for the next
                // action.
                MessageBox.Show(this, ex.Message, Resource.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        #endregion
    }
}
