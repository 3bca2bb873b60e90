/*
 * Builds the whole screen in code and drives it through DataProvider calls. Choosing a period
 * loads its countries, and choosing a country loads its regions, all checked. The status line and
 * period button follow each change, and the Show button loads all four tabs for the period and the
 * checked regions. Each tab saves by ending grid edits and either staging rows in a temp table
 * before one apply call, or sending collected setting changes, and then reloads from the database.
 * Edit buttons and the period button are enabled only when AccessToApp.CanEdit is true, and every
 * message to the user goes through Message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SyraRix.Reports.AGNTProject.DataAccess;
using SyraRix.Reports.AGNTProject.Models;
using SyraRix.Reports.AGNTProject.Utils;

namespace SyraRix.Reports.AGNTProject
{
    /// <summary>
    /// The tool's screen: period, country and regions on top; tabs for the employee base, partner
    /// payments, the period settings and the cost reports. Everything is read and saved through
    /// DataProvider.
    /// </summary>
    public class AgntProjectControl : UserControl
    {
        /// <summary>Period status values of ap.Period.Status.</summary>
        public const int PeriodOpen = 1;
        public const int PeriodClosed = 2;

        /// <summary>
        /// Prefixes of the employee base's limit columns: each code C turns column
        /// CCompensation_LimitID into a drop-down of that code's limits, so Food gives
        /// FoodCompensation_LimitID.
        /// </summary>
        private static readonly string[] CompensationCodes = { "PublicTr", "Connection", "ConnectionTablet", "Food", "Stationery" };

        private readonly ComboBox _periodBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        private readonly ComboBox _countryBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 130 };
        private readonly CheckedListBox _regionList = new CheckedListBox { Width = 170, Height = 52, CheckOnClick = true };
        private readonly Button _periodStatusButton = new Button { AutoSize = true };
        private readonly Label _statusLabel = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };

        private readonly DataGridView _employeesGrid = NewGrid();
        private readonly DataGridView _paymentsGrid = NewGrid();
        private readonly CheckBox _allHistoryBox = new CheckBox { Text = "Вся история", AutoSize = true };
        private readonly Label _distribRegionsLabel = new Label { AutoSize = true, Padding = new Padding(0, 6, 0, 0) };
        private readonly DataGridView _limitsGrid = NewGrid();
        private readonly DataGridView _bonusGrid = NewGrid();
        private readonly DataGridView _amortizationGrid = NewGrid();
        private readonly DataGridView _countrySettingsGrid = NewGrid();
        private readonly DataGridView _paymentTypesGrid = NewGrid();
        private readonly NumericUpDown _bonusPercentBox = new NumericUpDown { DecimalPlaces = 1, Maximum = 100, Value = 10, Width = 60 };
        private readonly DataGridView _costGrid = new DataGridView { AllowUserToAddRows = false, ReadOnly = true };
        /// <summary>
        /// Buttons that change data; the constructor enables them only when AccessToApp.CanEdit is
        /// true, after all pages have been built.
        /// </summary>
        private readonly List<Button> _editButtons = new List<Button>();

        public AgntProjectControl()
        {
            Dock = DockStyle.Fill;
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 60 };
            top.Controls.AddRange(new Control[] { new Label { Text = "Период", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, _periodBox,
                new Label { Text = "Страна", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, _countryBox, _regionList,
                NewButton("Показать", (s, e) => LoadData()), _periodStatusButton });
            // Selection changes cascade from period to countries to regions; loading the tabs
            // still waits for the Show button.
            _periodBox.SelectedIndexChanged += (s, e) => LoadCountries();
            _countryBox.SelectedIndexChanged += (s, e) => LoadRegions();
            _periodStatusButton.Click += (s, e) => SwitchPeriodStatus();

            _tabs.TabPages.Add(NewPage("База сотрудников", _employeesGrid,
                NewEditButton("Сохранить", (s, e) => SaveEmployees()), NewEditButton("Пересчитать", (s, e) => RecalcEmployees())));
            _tabs.TabPages.Add(NewPage("Выплаты партнёрам", _paymentsGrid, _allHistoryBox,
                NewButton("Обновить", (s, e) => LoadPayments()), NewEditButton("Добавить", (s, e) => AddPayment()), NewEditButton("Сохранить", (s, e) => SavePayments()),
                _distribRegionsLabel));
            // Mono's grid loses its rows when a row typed into its new-row line is committed: payments are added by the button.
            _paymentsGrid.AllowUserToAddRows = false;
            // The region line follows the current cell, so it shows the regions of the distributor
            // in the row being edited.
            _paymentsGrid.CurrentCellChanged += (s, e) => ShowDistribRegions();

            // The five settings grids share a 3 by 2 layout, and the last cell stays empty.
            var settings = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 2 };
            for (int i = 0; i < 3; i++)
                settings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33));
            settings.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            settings.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            settings.Controls.Add(NewGroup("Лимиты затрат", _limitsGrid), 0, 0);
            settings.Controls.Add(NewGroup("Размер бонуса", _bonusGrid), 1, 0);
            settings.Controls.Add(NewGroup("Амортизация", _amortizationGrid), 2, 0);
            settings.Controls.Add(NewGroup("Настройки страны", _countrySettingsGrid), 0, 1);
            settings.Controls.Add(NewGroup("Типы выплат", _paymentTypesGrid), 1, 1);
            _tabs.TabPages.Add(NewPage("Настройки периода", settings, NewEditButton("Сохранить", (s, e) => SaveSettings())));

            _tabs.TabPages.Add(NewPage("Затраты", _costGrid, new Label { Text = "Бонус, %", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, _bonusPercentBox,
                NewButton("Прогноз", (s, e) => LoadCosts(true)), NewButton("Факт", (s, e) => LoadCosts(false))));

            // Controls added later dock first, so the filter panel takes the top edge, the status
            // label sits below it and the tabs fill the rest.
            Controls.Add(_tabs);
            Controls.Add(_statusLabel);
            Controls.Add(top);
            foreach (var button in _editButtons)
                button.Enabled = AccessToApp.CanEdit;
        }

        #region Filters

        public Period CurrentPeriod
        {
            get { return _periodBox.SelectedItem as Period; }
            // Selects the list item with the same Id, because the assigned object need not be the
            // instance held in the list; with no match, the item found is null.
            set { _periodBox.SelectedItem = ((List<Period>)_periodBox.DataSource).FirstOrDefault(p => p.Id == value.Id); }
        }

        public Country CurrentCountry
        {
            get { return _countryBox.SelectedItem as Country; }
            set { _countryBox.SelectedItem = ((List<Country>)_countryBox.DataSource).FirstOrDefault(c => c.Id == value.Id); }
        }

        /// <summary>Checked regions as the comma separated id list the procedures take.</summary>
        public string RegionIdList
        {
            // Reads Region_id from the DataRowView items bound by LoadRegions. Regions 3 and 7
            // checked give "3,7", and with none checked the string is empty, which LoadData
            // refuses.
            get { return string.Join(",", _regionList.CheckedItems.Cast<DataRowView>().Select(r => r["Region_id"].ToString())); }
        }

        public DataGridView EmployeesGrid { get { return _employeesGrid; } }
        public DataGridView PaymentsGrid { get { return _paymentsGrid; } }
        public DataGridView LimitsGrid { get { return _limitsGrid; } }
        public DataGridView CostGrid { get { return _costGrid; } }
        public DataGridView BonusGrid { get { return _bonusGrid; } }
        public DataGridView CountrySettingsGrid { get { return _countrySettingsGrid; } }
        public DataGridView PaymentTypesGrid { get { return _paymentTypesGrid; } }
        public IEnumerable<Button> EditButtons { get { return _editButtons; } }

        public void LoadPeriods()
        {
            // The list is read back from DataSource as List<Period>, which is also what the
            // CurrentPeriod setter casts to.
            _periodBox.DataSource = DataProvider.GetPeriods();
            // The last open period is chosen first.
            var periods = (List<Period>)_periodBox.DataSource;
            // With no open period, the combo keeps its default selection.
            var open = periods.LastOrDefault(p => p.Status == PeriodOpen);
            if (open != null)
                _periodBox.SelectedItem = open;
            LoadCountries();
        }

        private void LoadCountries()
        {
            // Without a period nothing is loaded, and the country list keeps its previous
            // contents.
            if (CurrentPeriod == null)
                return;
            _countryBox.DataSource = DataProvider.GetCountries(CurrentPeriod.Id);
            LoadRegions();
            ShowPeriodStatus();
        }

        private void LoadRegions()
        {
            if (CurrentCountry == null)
                return;
            var regions = DataProvider.GetRegionCountry(CurrentCountry.Id);
            // The DefaultView is bound so that each item is a DataRowView, which is the type
            // RegionIdList casts to.
            _regionList.DataSource = regions.DefaultView;
            _regionList.DisplayMember = "Region_name";
            // Every region starts checked, so RegionIdList covers the whole country until the user
            // unchecks some.
            for (int i = 0; i < _regionList.Items.Count; i++)
                _regionList.SetItemChecked(i, true);
            ShowPeriodStatus();
        }

        private void ShowPeriodStatus()
        {
            if (CurrentPeriod == null)
                return;
            // The status is read again from the database rather than from the Period object, so it
            // reflects a switch just made.
            int status = DataProvider.GetPeriodStatus(CurrentPeriod.Id);
            _periodStatusButton.Text = status == PeriodOpen ? "Закрыть период" : "Открыть период";
            _periodStatusButton.Enabled = AccessToApp.CanEdit;
            DateTime lastOpen = DataProvider.LastOpenPeriod(CurrentPeriod.Id);
            // DateTime.MinValue from LastOpenPeriod is shown as no open period.
            string text = (status == PeriodOpen ? "Период открыт" : "Период закрыт") +
                "; последний открытый: " + (lastOpen == DateTime.MinValue ? "нет" : "с " + lastOpen.ToShortDateString());
            if (CurrentCountry != null)
            {
                var start = DataProvider.GetPeriodId(CurrentPeriod.Id, CurrentCountry.Id);
                // An empty first table from GetPeriodId is reported as a country without settings;
                // otherwise the first row's Settings_count is shown.
                text += start.Tables[0].Rows.Count == 0 ? "; страна не настроена" :
                    "; настроек страны: " + start.Tables[0].Rows[0]["Settings_count"];
            }
            _statusLabel.Text = text;
        }

        public void SwitchPeriodStatus()
        {
            int status = DataProvider.GetPeriodStatus(CurrentPeriod.Id);
            // Toggles between PeriodOpen (1) and PeriodClosed (2), so any other stored status
            // becomes PeriodOpen; the new status is passed as a string.
            DataProvider.EditPeriodStatus(CurrentPeriod.Id, (status == PeriodOpen ? PeriodClosed : PeriodOpen).ToString());
            ShowPeriodStatus();
        }

        /// <summary>
        /// Loads every tab for the chosen period and regions. Nothing is loaded without a region.
        /// </summary>
        public bool LoadData()
        {
            // The region check uses the joined string, so an empty id list means no region is
            // checked.
            if (CurrentPeriod == null || RegionIdList.Length == 0)
            {
                Message("Выберите период и хотя бы один регион");
                return false;
            }
            // The costs tab is always loaded as a forecast here, using the current bonus percent.
            LoadEmployees();
            LoadPayments();
            LoadSettings();
            LoadCosts(true);
            return true;
        }

        #endregion

        #region Employees base

        private void LoadEmployees()
        {
            var table = DataProvider.GetEmployeesBase(CurrentPeriod.Id, RegionIdList);
            // AddColumns runs even for a null table, so the grid is emptied. The lookups are then
            // set up before the table is bound, as AddColumns requires.
            AddColumns(_employeesGrid, table);
            if (table == null)
                return;
            // WorkSchema and Status take their names from WorkSchemaList and StatusSectorList, and
            // each limit column gets its own code's limits for the period.
            SetLookup(_employeesGrid, "WorkSchema", new WorkSchemaList().WorkSchemata, "WorkSchemaId", "WorkSchemaName");
            SetLookup(_employeesGrid, "Status", new StatusSectorList().StatusSector, "StatusSectorId", "StatusSectorName");
            foreach (var code in CompensationCodes)
                SetLookup(_employeesGrid, code + "Compensation_LimitID", DataProvider.GetLimitsOfSpendsByCode(CurrentPeriod.Id, code, 0), "limits_id", "value");
            _employeesGrid.DataSource = table;
        }

        /// <summary>
        /// Stages every changed row in the session's temp table, applies them and reports the rows
        /// the database refused.
        /// </summary>
        public DataTable SaveEmployees()
        {
            var table = _employeesGrid.DataSource as DataTable;
            if (table == null)
                return null;
            // Commits the value of the cell being edited before the rows are read.
            _employeesGrid.EndEdit();
            // The current row's edit is committed too, so that its changes count as Modified.
            _employeesGrid.BindingContext[table].EndCurrentEdit();
            // The temp table is prepared first. Each Modified row is staged (added rows are not),
            // and SaveEmployeesBase applies the staged rows in one call.
            DataProvider.InitBeforeSaveEmployeesBase();
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Modified)
                    DataProvider.SaveEmployeesBaseTmpTable(row);
            }
            var result = DataProvider.SaveEmployeesBase();
            // Employees and costs are reloaded whatever the result, with costs in the same
            // forecast or fact mode as last shown.
            LoadEmployees();
            LoadCosts(_costForecast);
            if (result == null || result.Tables.Count == 0)
                return null;
            // Only rows with a non-null Error are reported, one line each as "name: error"; the
            // full result table is still returned, and null is returned when the save gives no
            // table.
            var errors = result.Tables[0].Rows.Cast<DataRow>().Where(r => r["Error"] != DBNull.Value).ToList();
            if (errors.Count > 0)
                Message(string.Join(Environment.NewLine, errors.Select(r => r["Employee_name"] + ": " + r["Error"])));
            return result.Tables[0];
        }

        public void RecalcEmployees()
        {
            // Recalculates for the whole period rather than only the checked regions, then reloads
            // both dependent tabs.
            DataProvider.RecalcEmployeesBase(CurrentPeriod.Id);
            LoadEmployees();
            LoadCosts(_costForecast);
        }

        #endregion

        #region Partner payments

        public void LoadPayments()
        {
            // The history box sends 1 for the whole history and 0 otherwise.
            var table = DataProvider.GetPartnerPayments(_allHistoryBox.Checked ? 1 : 0, CurrentPeriod.Id, RegionIdList);
            AddColumns(_paymentsGrid, table);
            // Lookups are set after AddColumns and before binding: distributors for the period and
            // checked regions, all regions, and payment types.
            SetLookup(_paymentsGrid, "distr_id", DataProvider.GetDistrib(CurrentPeriod.Id, 0, RegionIdList), "distr_id", "distr_name");
            SetLookup(_paymentsGrid, "Region_id", DataProvider.GetRegions(), "Id", "Name");
            SetLookup(_paymentsGrid, "agentPayment_id", DataProvider.GetAgentPaymentTypesDistrib(0), "agentPayment_id", "typeAgentPayment");
            _paymentsGrid.DataSource = table;
        }

        /// <summary>Adds an empty payment row to the grid's table, to be filled in and saved.</summary>
        public void AddPayment()
        {
            var table = _paymentsGrid.DataSource as DataTable;
            if (table == null)
                return;
            // The new row is in the Added state, so SavePayments stages it; the current cell moves
            // to its distr_id cell.
            table.Rows.Add(table.NewRow());
            _paymentsGrid.CurrentCell = _paymentsGrid.Rows[_paymentsGrid.Rows.Count - 1].Cells["distr_id"];
        }

        private void ShowDistribRegions()
        {
            var row = _paymentsGrid.CurrentRow == null ? null : _paymentsGrid.CurrentRow.DataBoundItem as DataRowView;
            // With no current row, or a row without a distributor, the label is cleared.
            if (row == null || row["distr_id"] == DBNull.Value)
            {
                _distribRegionsLabel.Text = "";
                return;
            }
            var regions = DataProvider.GetRegionDistrib(Convert.ToInt32(row["distr_id"]), 0);
            _distribRegionsLabel.Text = "Регионы дистрибьютора: " + string.Join(", ", regions.Rows.Cast<DataRow>().Select(r => r["Region_name"]));
        }

        public void SavePayments()
        {
            var table = _paymentsGrid.DataSource as DataTable;
            _paymentsGrid.EndEdit();
            _paymentsGrid.BindingContext[table].EndCurrentEdit();
            DataProvider.InitBeforeSavePartnerPayment();
            foreach (DataRow row in table.Rows)
            {
                // Unlike employees, payments stage both Added and Modified rows; deleted rows are
                // not staged.
                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                    DataProvider.SavePartnerPaymentTmpTable(row);
            }
            DataProvider.SavePartnerPayment();
            // Reloading replaces the table, which also clears the row states.
            LoadPayments();
        }

        #endregion

        #region Period settings

        private void LoadSettings()
        {
            int periodId = CurrentPeriod.Id;
            // Each settings grid binds the first table of its result, except payment types, which
            // are bound as returned.
            _limitsGrid.DataSource = DataProvider.GetCostsLimits(periodId).Tables[0];
            _bonusGrid.DataSource = DataProvider.GetBonusAmount(periodId).Tables[0];
            _amortizationGrid.DataSource = DataProvider.GetAmortization(periodId).Tables[0];
            _countrySettingsGrid.DataSource = DataProvider.GetCountrySettings(periodId).Tables[0];
            _paymentTypesGrid.DataSource = DataProvider.GetAgentPaymentTypes();
        }

        /// <summary>
        /// Saves the edits of every settings grid. A new limit equal to an active one of the same
        /// code is not added twice.
        /// </summary>
        public void SaveSettings()
        {
            int periodId = CurrentPeriod.Id;
            // Pending cell edits are committed in every grid before any changes are collected.
            foreach (var grid in new[] { _limitsGrid, _bonusGrid, _amortizationGrid, _countrySettingsGrid, _paymentTypesGrid })
                grid.EndEdit();

            // A single try covers all five saves, so an exception stops the remaining ones and its
            // message is shown; the grids are reloaded in either case.
            try
            {
                // Limit changes are collected from limits_id, value_code and value. Each New item
                // is then looked up by its Tag and Value, and a non-zero id from
                // GetIdLimitsFromValue removes it with a message.
                var limits = SettingsChanges.Collect((DataTable)_limitsGrid.DataSource, "limits_id", "value_code", null, "value");
                // The keys are copied with ToList because items are removed from limits inside the
                // loop.
                foreach (var key in limits.Where(l => l.Value.State == ItemState.New).Select(l => l.Key).ToList())
                {
                    var item = limits[key];
                    if (DataProvider.GetIdLimitsFromValue(periodId, item.Tag.ToString(), Convert.ToInt32(item.Value)) != 0)
                    {
                        Message("Лимит " + item.Tag + " = " + item.Value + " уже есть");
                        limits.Remove(key);
                    }
                }
                DataProvider.SaveCostsLimChanges(periodId, limits);
                DataProvider.SaveBonusSizeChanges(periodId, SettingsChanges.Collect((DataTable)_bonusGrid.DataSource, "Bonus_id", "userLevel", "userType_id", "value"));
                DataProvider.SaveAmortizationChanges(periodId, SettingsChanges.Collect((DataTable)_amortizationGrid.DataSource, "amortization_id", "userLevel", "userType_id", "value"));
                DataProvider.SaveCountrySettingChanges(periodId, SettingsChanges.Collect((DataTable)_countrySettingsGrid.DataSource, "countrySettings_id", "setting_code", null, "value"));
                DataProvider.SavePaymentTypeChanges(SettingsChanges.Collect((DataTable)_paymentTypesGrid.DataSource, "agentPayment_id", "typeAgentPayment", null, "typeAgentPayment"));
            }
            catch (Exception ex)
            {
                Message(ex.Message);
            }
            // LoadSettings rebinds every grid from the database, dropping unsaved edits, including
            // after a failure.
            LoadSettings();
        }

        #endregion

        #region Costs

        /// <summary>Whether the costs tab shows the forecast (else the fact); a save of the base reloads the same.</summary>
        private bool _costForecast = true;

        public void LoadCosts(bool forecast)
        {
            _costForecast = forecast;
            // The forecast uses the bonus percent box (0 to 100, one decimal place), while the
            // fact ignores it.
            _costGrid.DataSource = forecast
                ? DataProvider.GetCostForecast(CurrentPeriod.Id, _bonusPercentBox.Value, RegionIdList)
                : DataProvider.GetCostFact(CurrentPeriod.Id, RegionIdList);
        }

        #endregion

        #region Helpers

        /// <summary>Shows a message; tests replace it to read what the user would see.</summary>
        public static Action<string> Message = text => MessageBox.Show(text);

        private static DataGridView NewGrid()
        {
            var grid = new DataGridView { Dock = DockStyle.Fill };
            // Data errors, such as a cell value missing from its drop-down, are swallowed instead
            // of thrown.
            grid.DataError += (s, e) => e.ThrowException = false;
            // Drop-down cells show the looked-up display text, and an id with no match still shows
            // as the raw id.
            grid.CellFormatting += (s, e) =>
            {
                var lookup = grid.Columns[e.ColumnIndex] as DataGridViewComboBoxColumn;
                if (lookup != null && e.Value != null && e.Value != DBNull.Value)
                {
                    e.Value = DisplayText(lookup, e.Value);
                    e.FormattingApplied = true;
                }
            };
            return grid;
        }

        private Button NewButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Registers the button in _editButtons so that the constructor can enable it according to
        /// AccessToApp.CanEdit.
        /// </summary>
        private Button NewEditButton(string text, EventHandler click)
        {
            var button = NewButton(text, click);
            _editButtons.Add(button);
            return button;
        }

        private static TabPage NewPage(string text, Control body, params Control[] tools)
        {
            var page = new TabPage(text);
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            bar.Controls.AddRange(tools);
            // The body fills the page and is added before the tool bar, so the bar docks at the
            // top first and the body takes the rest.
            body.Dock = DockStyle.Fill;
            page.Controls.Add(body);
            page.Controls.Add(bar);
            return page;
        }

        private static GroupBox NewGroup(string text, Control body)
        {
            var group = new GroupBox { Text = text, Dock = DockStyle.Fill };
            group.Controls.Add(body);
            return group;
        }

        /// <summary>
        /// Unbinds the grid and makes a column for each column of the table, in the table's order. The columns are
        /// made (and the id columns replaced by drop-downs) before the rows are bound again, so that no row holds
        /// cells of a replaced column, and a later binding does not move them.
        /// </summary>
        private static void AddColumns(DataGridView grid, DataTable table)
        {
            // CancelEdit drops any pending cell edit before the data source is removed.
            grid.CancelEdit();
            grid.DataSource = null;
            grid.Columns.Clear();
            // Auto-generation is turned off so that the later DataSource binding keeps these
            // columns instead of adding its own.
            grid.AutoGenerateColumns = false;
            if (table == null)
                return;
            foreach (DataColumn column in table.Columns)
            {
                // bool columns get check boxes, and every other type gets a text box column.
                DataGridViewColumn gridColumn = column.DataType == typeof(bool) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                // The name, header and bound property all equal the table's column name, which is
                // how SetLookup finds the column.
                gridColumn.Name = gridColumn.HeaderText = gridColumn.DataPropertyName = column.ColumnName;
                grid.Columns.Add(gridColumn);
            }
        }

        /// <summary>The display member's text of the drop-down's item whose value member is the given id.</summary>
        private static string DisplayText(DataGridViewComboBoxColumn lookup, object value)
        {
            // Reads items through ListBindingHelper and TypeDescriptor, so any bindable source
            // works. Values are compared as strings, so 5 and "5" match.
            foreach (object item in ListBindingHelper.GetList(lookup.DataSource) as System.Collections.IList)
            {
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(item);
                if (Convert.ToString(properties[lookup.ValueMember].GetValue(item)) == Convert.ToString(value))
                    return Convert.ToString(properties[lookup.DisplayMember].GetValue(item));
            }
            // Without a match, the raw value is shown as text.
            return Convert.ToString(value);
        }

        /// <summary>Shows an id column as a drop-down of names from the given list.</summary>
        private static void SetLookup(DataGridView grid, string column, object source, string valueMember, string displayMember)
        {
            var old = grid.Columns[column];
            // If the table has no such column, the grid is left unchanged.
            if (old == null)
                return;
            var lookup = new DataGridViewComboBoxColumn
            {
                Name = column, HeaderText = old.HeaderText, DataPropertyName = column,
                DataSource = source, ValueMember = valueMember, DisplayMember = displayMember
            };
            // The drop-down takes the old column's position, keeping the table's column order.
            int index = old.Index;
            grid.Columns.Remove(old);
            grid.Columns.Insert(index, lookup);
        }

        #endregion
    }
}
