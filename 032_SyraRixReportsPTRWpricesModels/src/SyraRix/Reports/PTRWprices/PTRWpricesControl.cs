/*
 * Builds the report screen and drives every round trip to DataProvider for it. Show reads the
 * filter controls into the shared Settings, checks them and binds the chosen type's view rows,
 * read-only apart from the Check column. Edit loads the ticked ids again with change notification
 * on, and Save sends only the rows whose notification fired, then shows the answer. Import and
 * template buttons work on files and bypass the grid's rows. View, Edit, Save and NewTable each
 * map a price type to its DataProvider call or import table, so a new type must be added to all
 * four switches.
 */
namespace SyraRix.Reports.PTRWprices
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using DataAccess;
    using Models;
    using Utils;

    /// <summary>
    /// Report screen: the settings on top, the chosen price table below. Shows a price type for the
    /// settings, imports a price file (';'-separated, header line first, columns in the order of the
    /// type's import table), loads the ticked rows for editing and saves the edited ones.
    /// </summary>
    class PTRWpricesControl : UserControl
    {
        /// <summary>
        /// Passed to DataProvider.PopulateSettingsTables; ShowPrices refills its filter fields
        /// before each query.
        /// </summary>
        private readonly Settings _settings = new Settings();
        private readonly ComboBox _regions = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        private readonly ComboBox _types = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
        private readonly DateTimePicker _dateFrom = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 100 };
        private readonly DateTimePicker _dateTo = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 100 };
        private readonly CheckBox _onlyActive = new CheckBox { Text = "Только активные", AutoSize = true };
        private readonly CheckedListBox _distributors = new CheckedListBox { Height = 64, Width = 170, CheckOnClick = true };
        private readonly CheckedListBox _customers = new CheckedListBox { Height = 64, Width = 170, CheckOnClick = true };
        private readonly CheckedListBox _networks = new CheckedListBox { Height = 64, Width = 170, CheckOnClick = true };
        private readonly TreeView _products = new TreeView { Name = "products", CheckBoxes = true, Height = 64, Width = 200 };
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        private readonly Label _status = new Label { Dock = DockStyle.Bottom, Height = 40 };
        /// <summary>
        /// Rows whose PropertyChanged fired since the last Bind; the shown models keep reference
        /// equality, so a row edited in several cells is held once.
        /// </summary>
        private readonly HashSet<ISourceModel> _changed = new HashSet<ISourceModel>();
        /// <summary>
        /// The list bound to the grid, or null after an import, when the grid shows the rejected
        /// rows instead.
        /// </summary>
        private IList _rows;
        /// <summary>
        /// True only while the grid holds rows from EditChecked; SaveEdits does nothing otherwise.
        /// </summary>
        private bool _editMode;

        public PTRWpricesControl(AccessLevel level)
        {
            _settings.UserLevel = level;
            _settings.PriceTypes = new List<PtRwTypes>();
            // Default period is a month either side of today, e.g. 15 March gives 15 February to
            // 15 April.
            _dateFrom.Value = DateTime.Today.AddMonths(-1);
            _dateTo.Value = DateTime.Today.AddMonths(1);

            // Every distributor, customer and chain starts ticked, so nothing is narrowed until
            // the user unticks some.
            FillList(_distributors, DataProvider.GetDistributors());
            FillList(_customers, DataProvider.GetCustomers());
            FillList(_networks, DataProvider.GetNetworks());
            _regions.DataSource = DataProvider.GetRegions();
            _regions.DisplayMember = "Country_name";
            _regions.ValueMember = "Country_id";
            _types.DataSource = DataProvider.GetPricesTypes();
            _types.DisplayMember = "caption";
            _types.ValueMember = "id";
            _regions.SelectedIndexChanged += (s, e) => FillProducts();
            // A user tick on a group is copied to its SKUs. Setting child.Checked raises
            // AfterCheck again with the Unknown action, which this test skips, so the cascade
            // stops one level down and FillProducts' own ticks never cascade.
            _products.AfterCheck += (s, e) =>
            {
                if (e.Action != TreeViewAction.Unknown)
                {
                    foreach (TreeNode child in e.Node.Nodes)
                    {
                        child.Checked = e.Node.Checked;
                    }
                }
            };

            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 180 };
            bar.Controls.AddRange(new Control[]
            {
                Labelled("Регион", _regions), Labelled("Тип цен", _types), Labelled("С", _dateFrom), Labelled("По", _dateTo), _onlyActive,
                Labelled("Дистрибуторы", _distributors), Labelled("ТС", _customers), Labelled("Сети", _networks),
                Labelled("Продукты", _products),
                Button("Показать", () => ShowPrices()),
                Button("Загрузить файл", ImportClick, level == AccessLevel.ReadWrite),
                Button("Изменить отмеченные", () => EditChecked(), level == AccessLevel.ReadWrite),
                Button("Сохранить", () => SaveEdits(), level == AccessLevel.ReadWrite),
                Button("Скачать шаблон", DownloadTemplateClick),
                Button("Загрузить шаблон", UploadTemplateClick, level == AccessLevel.ReadWrite)
            });
            // The Fill grid is added first so the top bar and the bottom status label take their
            // edges before the grid takes what is left.
            Controls.Add(_grid);
            Controls.Add(bar);
            Controls.Add(_status);
            _status.Text = level == AccessLevel.ReadWrite ? "Полный доступ" : "Только просмотр";
            Dock = DockStyle.Fill;
            // With no region chosen, FillProducts leaves the product tree empty until the user
            // picks one.
            Load += (s, e) => _regions.SelectedIndex = -1;
        }

        internal Settings Settings
        {
            get { return _settings; }
        }

        internal IList Rows
        {
            get { return _rows; }
        }

        internal string StatusText
        {
            get { return _status.Text; }
        }

        internal PtRwTypes SelectedType
        {
            // With nothing selected, SelectedValue is null and Convert.ToInt32 turns it into 0.
            get { return (PtRwTypes)Convert.ToInt32(_types.SelectedValue); }
            set { _types.SelectedValue = (int)value; }
        }

        internal object SelectedRegion
        {
            set { _regions.SelectedValue = value; }
        }

        /// <summary>
        /// Reads the settings from the screen and shows the chosen price type; returns the problems
        /// Settings.Validate finds, or an empty string when the rows are shown.
        /// </summary>
        internal string ShowPrices()
        {
            // No region chosen gives an empty CountryId.
            _settings.CountryId = _regions.SelectedIndex < 0 ? string.Empty : Convert.ToString(_regions.SelectedValue);
            _settings.DateFrom = _dateFrom.Value.Date;
            _settings.DateTo = _dateTo.Value.Date;
            // 1 when the only-active box is ticked, else 0.
            _settings.PriceStatus = _onlyActive.Checked ? 1 : 0;
            _settings.DistributorsId = CheckedIds(_distributors);
            _settings.CustomersId = CheckedIds(_customers);
            _settings.NetworksId = CheckedIds(_networks);
            // PriceTypes is reused between calls, so it is cleared first; it holds at most the one
            // chosen type.
            _settings.PriceTypes.Clear();
            if (_types.SelectedIndex >= 0)
            {
                _settings.PriceTypes.Add(SelectedType);
            }

            var problems = _settings.Validate();
            // Only SKU nodes, the second level, count; a ticked group whose SKUs are all unticked
            // adds nothing. Ids are collected after Validate, so the no-product message appears
            // only when Validate found nothing else.
            _settings.ProductsId = _products.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>())
                .Where(n => n.Checked).Select(n => Convert.ToString(n.Tag)).ToList();
            if (problems.Length == 0 && _settings.ProductsId.Count == 0)
            {
                problems = "Не выбрано ни одного продукта!";
            }
            if (problems.Length > 0)
            {
                _status.Text = problems;
                return problems;
            }

            // The settings table is initialised, then filled from _settings, and both happen
            // before the view is read.
            DataProvider.InitSettingsTable();
            DataProvider.PopulateSettingsTables(_settings);
            // View rows are bound with notification off, so nothing is tracked and only Check can
            // be edited.
            Bind(View(SelectedType), false);
            _status.Text = string.Format("Строк: {0}", _rows.Count);
            return string.Empty;
        }

        /// <summary>
        /// The region's product groups with their SKUs, all ticked: the products the prices are shown for.
        /// </summary>
        private void FillProducts()
        {
            _products.Nodes.Clear();
            if (_regions.SelectedIndex < 0)
            {
                return;
            }
            var tree = DataProvider.GetProductTree(Convert.ToString(_regions.SelectedValue)).Rows.Cast<DataRow>().ToList();
            // Rows with is_sku 0 become top nodes; rows with is_sku 1 go under the group whose
            // node_id equals their parent_id, and a SKU with no matching group is not shown.
            foreach (var group in tree.Where(r => Convert.ToInt32(r["is_sku"]) == 0))
            {
                var node = _products.Nodes.Add(Convert.ToString(group["name"]));
                node.Tag = group["node_id"];
                node.Checked = true;
                // The boxed column values are compared with Equals, so parent_id and node_id must
                // come back with the same type to match.
                foreach (var sku in tree.Where(r => Convert.ToInt32(r["is_sku"]) == 1 && r["parent_id"].Equals(group["node_id"])))
                {
                    node.Nodes.Add(new TreeNode(Convert.ToString(sku["name"])) { Tag = sku["node_id"], Checked = true });
                }
            }
        }

        /// <summary>
        /// Writes the stored import template of the chosen type to the file; false when none is stored.
        /// </summary>
        internal bool DownloadTemplate(string path)
        {
            var file = DataProvider.DownloadTemplateFile(SelectedType);
            // Null and zero length both mean no template is stored for the type.
            if (file == null || file.Length == 0)
            {
                _status.Text = string.Format("Шаблон для «{0}» не загружен.", _types.Text);
                return false;
            }
            // An existing file at the path is overwritten.
            File.WriteAllBytes(path, file);
            _status.Text = string.Format("Шаблон сохранён: {0}", path);
            return true;
        }

        /// <summary>
        /// Stores the file as the import template of the chosen type.
        /// </summary>
        internal void UploadTemplate(string path)
        {
            // The whole file is read into memory and sent as one array; read or save errors reach
            // the caller.
            DataProvider.UploadTemplateFile(File.ReadAllBytes(path), SelectedType);
            _status.Text = string.Format("Шаблон для «{0}» загружен.", _types.Text);
        }

        private void DownloadTemplateClick()
        {
            using (var dialog = new SaveFileDialog { FileName = _types.Text, Filter = "Все файлы|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    DownloadTemplate(dialog.FileName);
                }
            }
        }

        private void UploadTemplateClick()
        {
            using (var dialog = new OpenFileDialog { Filter = "Все файлы|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    UploadTemplate(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Loads a price file into the import table of the chosen type and saves it; returns the rows
        /// the import procedure rejected, which are then shown.
        /// </summary>
        internal DataTable ImportFile(string path)
        {
            var table = NewTable(SelectedType);
            // UTF-8 is assumed, the first line is taken as the header and skipped, and blank lines
            // are dropped.
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8).Skip(1).Where(l => l.Trim().Length > 0))
            {
                var cells = line.Split(';');
                var row = table.NewRow();
                // Cells fill columns by position: extra cells are ignored and missing ones leave
                // the column at its default, e.g. 3 cells into a 4-column table set columns 0 to 2
                // only.
                for (var i = 0; i < table.Columns.Count && i < cells.Length; i++)
                {
                    row[i] = cells[i].Trim();
                }
                table.Rows.Add(row);
            }

            var errors = DataProvider.SaveLoadedPlans(table);
            // The grid now holds the rejected rows, which are not models, so _rows is cleared and
            // EditChecked finds nothing ticked.
            _rows = null;
            _grid.DataSource = errors;
            // E.g. 10 data lines with 2 rejected show 8 loaded and 2 rejected.
            _status.Text = string.Format("Загружено строк: {0}, отклонено: {1}", table.Rows.Count - errors.Rows.Count, errors.Rows.Count);
            return errors;
        }

        /// <summary>
        /// Loads the ticked rows of the shown table again, ready for editing.
        /// </summary>
        internal int EditChecked()
        {
            // Check and Id are read by name, so any row type works as long as Check is bool and Id
            // is long; with no rows shown, the list is empty.
            var ids = _rows == null ? new List<long>() : _rows.Cast<object>().Where(r => (bool)Prop(r, "Check")).Select(r => (long)Prop(r, "Id")).ToList();
            if (ids.Count == 0)
            {
                _status.Text = "Не отмечено ни одной строки!";
                return 0;
            }

            // The fresh rows are bound with notification on, which snapshots their values and
            // starts tracking edits.
            Bind(Edit(SelectedType, ids), true);
            _status.Text = string.Format("Изменяется строк: {0}", _rows.Count);
            return _rows.Count;
        }

        /// <summary>
        /// Saves the rows edited since EditChecked; the answer, with the messages of rows that were
        /// not saved, is shown.
        /// </summary>
        internal IList SaveEdits()
        {
            // Returns null when nothing was edited or the shown rows did not come from
            // EditChecked.
            if (!_editMode || _changed.Count == 0)
            {
                _status.Text = "Нет изменений.";
                return null;
            }

            // Keyed by Id, so two changed rows with the same Id make ToDictionary throw. A row is
            // sent even if its values were edited back to the loaded ones, since _changed records
            // only that an event fired.
            var rows = _changed.ToDictionary(r => (long)Prop(r, "Id"), r => new EditModel
            {
                Id = (long)Prop(r, "Id"),
                Value = r.GetValue(),
                StartDate = (DateTime)Prop(r, "StartDate"),
                EndDate = (DateTime)Prop(r, "EndDate"),
                Status = r.GetStatus()
            });
            // The answer is bound as view rows, leaving edit mode, so a second Save finds no
            // changes until EditChecked runs again.
            Bind(Save(SelectedType, rows), false);
            // A row counts as failed when its ErrorMessage is non-empty; e.g. 5 rows back with 1
            // message show 4 saved and 1 failed.
            var failed = _rows.Cast<object>().Count(r => !string.IsNullOrEmpty((string)Prop(r, "ErrorMessage")));
            _status.Text = string.Format("Сохранено строк: {0}, с ошибкой: {1}", _rows.Count - failed, failed);
            return _rows;
        }

        private IList View(PtRwTypes type)
        {
            // Here and in the three switches below, PromoDiscountsNet and any value not named
            // above fall to the last branch.
            switch (type)
            {
                case PtRwTypes.PTRPrices: return DataProvider.GetPTRView(_settings);
                case PtRwTypes.PTWPrices: return DataProvider.GetPTWView(_settings);
                case PtRwTypes.RegularDiscounts: return DataProvider.GetRegularView(_settings);
                case PtRwTypes.RegularDiscountsNet: return DataProvider.GetRegularNetView(_settings);
                case PtRwTypes.PromoDiscounts: return DataProvider.GetPromoView(_settings);
                default: return DataProvider.GetPromoNetView(_settings);
            }
        }

        private static IList Edit(PtRwTypes type, List<long> ids)
        {
            switch (type)
            {
                case PtRwTypes.PTRPrices: return DataProvider.GetEditPTRData(ids, type);
                case PtRwTypes.PTWPrices: return DataProvider.GetEditPTWData(ids, type);
                case PtRwTypes.RegularDiscounts: return DataProvider.GetEditRegularData(ids, type);
                case PtRwTypes.RegularDiscountsNet: return DataProvider.GetEditRegularNetData(ids, type);
                case PtRwTypes.PromoDiscounts: return DataProvider.GetEditPromoData(ids, type);
                default: return DataProvider.GetEditPromoNetData(ids, type);
            }
        }

        private static IList Save(PtRwTypes type, Dictionary<long, EditModel> rows)
        {
            switch (type)
            {
                case PtRwTypes.PTRPrices: return DataProvider.SaveEditedPTRData(rows, type);
                case PtRwTypes.PTWPrices: return DataProvider.SaveEditedPTWData(rows, type);
                case PtRwTypes.RegularDiscounts: return DataProvider.SaveEditedRegularData(rows, type);
                case PtRwTypes.RegularDiscountsNet: return DataProvider.SaveEditedRegularNetData(rows, type);
                case PtRwTypes.PromoDiscounts: return DataProvider.SaveEditedPromoData(rows, type);
                default: return DataProvider.SaveEditedPromoNetData(rows, type);
            }
        }

        /// <summary>
        /// The import table chosen here fixes the column order that the file's cells are matched
        /// to.
        /// </summary>
        private static DataTable NewTable(PtRwTypes type)
        {
            switch (type)
            {
                case PtRwTypes.PTRPrices: return new PTRPriceTable();
                case PtRwTypes.PTWPrices: return new PTWPriceTable();
                case PtRwTypes.RegularDiscounts: return new RegularDiscountTable();
                case PtRwTypes.RegularDiscountsNet: return new RegularDiscountNetTable();
                case PtRwTypes.PromoDiscounts: return new PromoDiscountTable();
                default: return new PromoDiscountNetTable();
            }
        }

        /// <summary>
        /// Shows the rows; in edit mode their changes are tracked from the loaded values, otherwise
        /// only the Check column can be changed.
        /// </summary>
        private void Bind(IList rows, bool edit)
        {
            // Tracking restarts with each bind; edits to earlier rows are forgotten.
            _changed.Clear();
            foreach (ISourceModel row in rows)
            {
                // Held in its own variable so each handler adds its own row.
                var model = row;
                ((INotifyPropertyChanged)row).PropertyChanged += (s, e) => _changed.Add(model);
                // The handler is attached before notification is switched, and with edit false the
                // setters raise nothing, so view rows never reach _changed.
                row.EnablePropetyNotify(edit);
            }
            _rows = rows;
            _editMode = edit;
            // Setting DataSource builds the columns, so their ReadOnly flags are set after it.
            _grid.DataSource = rows;
            foreach (DataGridViewColumn c in _grid.Columns)
            {
                // Edit mode opens only the price, discount, date and status columns, in both
                // spellings of status, and locks Check; view mode opens only Check.
                c.ReadOnly = edit ? !new[] { "Price", "PercentD", "StartDate", "EndDate", "Status", "status" }.Contains(c.DataPropertyName) : c.DataPropertyName != "Check";
            }
        }

        private void ImportClick()
        {
            using (var dialog = new OpenFileDialog { Filter = "CSV (*.csv)|*.csv|Все файлы|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ImportFile(dialog.FileName);
                }
            }
        }

        private static object Prop(object row, string name)
        {
            // A name the row type lacks gives null from the lookup, so the call throws.
            return TypeDescriptor.GetProperties(row)[name].GetValue(row);
        }

        private static List<string> CheckedIds(CheckedListBox list)
        {
            // The id is the first column of each ticked row, as text.
            return list.CheckedItems.Cast<DataRowView>().Select(r => Convert.ToString(r[0])).ToList();
        }

        private static void FillList(CheckedListBox list, DataTable table)
        {
            foreach (DataRowView row in table.DefaultView)
            {
                // Items are added ticked; the second column is shown and the first is kept as the
                // id.
                list.Items.Add(row, true);
            }
            list.DisplayMember = table.Columns[1].ColumnName;
        }

        private static Control Labelled(string caption, Control control)
        {
            // Stacks the caption above the control.
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Margin = new Padding(2) };
            panel.Controls.Add(new Label { Text = caption, AutoSize = true });
            panel.Controls.Add(control);
            return panel;
        }

        private static Control Button(string caption, Action click, bool enabled = true)
        {
            var button = new Button { Text = caption, AutoSize = true, Enabled = enabled };
            // A disabled button raises no Click, so a read-only user cannot start these actions
            // from the screen.
            button.Click += (s, e) => click();
            return button;
        }
    }
}
