/*
 * Collects the report settings in a modal dialog and turns the checked tree nodes into a
 * ReportSettings on OK. The location lists form a chain: a change in regions reloads districts,
 * then cities, personnel and distributors, each query built from the keys checked above it, and
 * the channel type and the cities-only box join the chain midway. Every list is a check-box
 * TreeList bound through BindTree and read back by GetChecked as a comma-joined key string, split
 * by node level where one tree holds several kinds of item.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using CyvaLia.RPTCAnalysis.Constants;
using CyvaLia.RPTCAnalysis.DataProvider;
using CyvaLia.RPTCAnalysis.Localization;
using CyvaLia.RPTCAnalysis.UserControls.Contracts;

namespace CyvaLia.RPTCAnalysis
{
    /// <summary>
    /// Report settings dialog: two periods, the band step, the location, staff, distributor and
    /// outlet filters (each list reloaded from the ones it depends on) and the two SKU trees.
    /// </summary>
    public class SettingsForm : XtraForm
    {
        #region Fields & Properties
        internal DateEdit dateStart1, dateEnd1, dateStart2, dateEnd2;
        internal NumericUpDown stepEdit;
        internal ComboBoxEdit chanelTypeEdit;
        internal CheckBox isCityEdit;
        internal TreeList regionsTree, districtsTree, citiesTree, personalTree, distributorsTree, typesTree, categoriesTree, sku1Tree, sku2Tree;

        private ReportSettings reportSettings;
        /// <summary>
        /// Null until OK has been accepted once; Cancel leaves the last accepted settings in place.
        /// </summary>
        public ReportSettings ReportSettings
        {
            get { return reportSettings; }
        }
        #endregion

        public SettingsForm()
        {
            InitializeComponent();

            // Id 0 is the all-channels item and is always first.
            chanelTypeEdit.Items.Add(new ComboBoxItem { Id = 0, Text = Resource.All });
            foreach (DataRow row in DataAccessProvider.GetChanelTypeList().Rows)
            {
                // Rows with a null first column are skipped, since Convert.ToInt32 of DBNull
                // throws.
                if (row[0] != DBNull.Value)
                {
                    chanelTypeEdit.Items.Add(new ComboBoxItem { Id = Convert.ToInt32(row[0]), Text = Convert.ToString(row[1]) });
                }
            }
            // Selected before the first LoadPersonal, which casts SelectedItem to ComboBoxItem and
            // reads its Id, so it would fail with nothing selected.
            chanelTypeEdit.SelectedIndex = 0;

            BindTree(regionsTree, DataAccessProvider.GetRegions(), FieldNames.REGION_ID, FieldNames.REGION_NAME);
            BindTree(typesTree, DataAccessProvider.GetTypesAndSubtypesTT(), FieldNames.ID, FieldNames.NAME);
            BindTree(categoriesTree, DataAccessProvider.GetTTTypes(), FieldNames.ID, FieldNames.NAME);
            // Each SKU tree gets its own table from a separate call, so the two trees don't share
            // one DataTable.
            BindTree(sku1Tree, GetSKUTree(), FieldNames.ID, FieldNames.NAME);
            BindTree(sku2Tree, GetSKUTree(), FieldNames.ID, FieldNames.NAME);
            // One pass down the whole chain while nothing is checked, so every dependent list
            // starts from an empty choice above it.
            LoadDistricts();

            // Handlers are attached only after the first load, so building the form doesn't rerun
            // the chain for each step.
            regionsTree.AfterCheckNode += (s, e) => LoadDistricts();
            districtsTree.AfterCheckNode += (s, e) => LoadCities();
            isCityEdit.CheckedChanged += (s, e) => LoadCities();
            citiesTree.AfterCheckNode += (s, e) => LoadPersonal();
            chanelTypeEdit.SelectedIndexChanged += (s, e) => LoadPersonal();
            personalTree.AfterCheckNode += (s, e) => LoadDistributors();
        }

        /// <summary>
        /// Brands, sorts and combi products from the tree procedure with the simple products under them.
        /// </summary>
        private static DataTable GetSKUTree()
        {
            // Merge brings the rows of GetSKUs into the tree table, so the rows of both procedures
            // bind as one tree through PARENT_ID.
            DataTable table = DataAccessProvider.GetSKUsTreeInfo();
            table.Merge(DataAccessProvider.GetSKUs());
            return table;
        }

        /// <summary>
        /// Every tree takes its hierarchy from PARENT_ID; the columns are cleared so a rebind shows
        /// only the one name column.
        /// </summary>
        private static void BindTree(TreeList tree, DataTable table, string keyField, string nameField)
        {
            tree.KeyFieldName = keyField;
            tree.ParentFieldName = FieldNames.PARENT_ID;
            tree.Columns.Clear();
            tree.Columns.AddField(nameField).Visible = true;
            tree.DataSource = table;
            tree.ExpandAll();
        }

        /// <summary>
        /// Keys of the checked nodes, comma-joined; with a level, only nodes whose LEVEL is that
        /// level. Nothing checked gives an empty string.
        /// </summary>
        internal static string GetChecked(TreeList tree, int? level = null)
        {
            var keys = new System.Collections.Generic.List<string>();
            tree.NodesIterator.DoOperation(node =>
            {
                // Without a level every checked node counts; with one, the LEVEL column must exist
                // and convert to an integer.
                if (node.Checked && (!level.HasValue || Convert.ToInt32(node.GetValue(FieldNames.LEVEL)) == level.Value))
                {
                    keys.Add(Convert.ToString(node.GetValue(tree.KeyFieldName)));
                }
            });
            return string.Join(",", keys);
        }

        private static int[] ToIds(string keys)
        {
            // Parses GetChecked's output back to numbers: checked keys 5 and 9 give "5,9" and then
            // {5, 9}, an empty string gives an empty array, and a non-integer key makes int.Parse
            // throw.
            return keys.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        }

        #region Dependent lists
        internal void LoadDistricts()
        {
            // Each Load method rebinds its tree and then calls the next, so one change rebuilds
            // every list below it, in order.
            BindTree(districtsTree, DataAccessProvider.GetDistricts(ToIds(GetChecked(regionsTree))), FieldNames.DISTRICT_ID, FieldNames.DISTRICT_NAME);
            LoadCities();
        }

        internal void LoadCities()
        {
            // The cities-only box passes "1" when checked and null otherwise.
            BindTree(citiesTree, DataAccessProvider.GetCities(ToIds(GetChecked(districtsTree)), isCityEdit.Checked ? "1" : null), FieldNames.ID, FieldNames.CITY_NAME);
            LoadPersonal();
        }

        internal void LoadPersonal()
        {
            // Personnel is queried with the raw key strings of all three location lists and the
            // channel id, 0 for all.
            BindTree(personalTree, DataAccessProvider.GetPersonal(GetChecked(regionsTree), GetChecked(districtsTree), GetChecked(citiesTree),
                ((ComboBoxItem)chanelTypeEdit.SelectedItem).Id), FieldNames.ID, FieldNames.NAME);
            LoadDistributors();
        }

        internal void LoadDistributors()
        {
            // Each personnel level's checked keys go as a separate argument: level 2, then 3, then
            // 4.
            BindTree(distributorsTree, DataAccessProvider.GetDistributor(GetChecked(personalTree, 2), GetChecked(personalTree, 3), GetChecked(personalTree, 4)),
                FieldNames.ID, FieldNames.NAME);
        }
        #endregion

        /// <summary>
        /// Returns the message for the first wrong setting, or null when all settings are right:
        /// each SKU needs a product chosen, and the two SKUs may not be the same choice.
        /// </summary>
        internal string CheckSettings()
        {
            string sku1 = GetChecked(sku1Tree);
            string sku2 = GetChecked(sku2Tree);
            if (sku1.Length == 0)
            {
                return Resource.InvalidProductsNeedSelectSKU1;
            }
            if (sku2.Length == 0)
            {
                return Resource.InvalidProductsNeedSelectSKU2;
            }
            // Equal strings mean the same keys were checked in the same tree order, for example
            // "12" in both trees.
            if (sku1 == sku2)
            {
                return Resource.InvalidProducts;
            }
            return null;
        }

        internal ReportSettings CreateReportSettings()
        {
            // Trees with several kinds of item are split by LEVEL: personnel levels 4, 3 and 2
            // give M4, M3 and M2, type levels 1 and 2 give TypeTT and SubTypeTT, and SKU levels 1
            // to 4 give brand, sort, combi and simple product; a tree with nothing checked gives
            // an empty string.
            return new ReportSettings
            {
                DateStartPeriod1 = dateStart1.DateTime,
                DateEndPeriod1 = dateEnd1.DateTime,
                DateStartPeriod2 = dateStart2.DateTime,
                DateEndPeriod2 = dateEnd2.DateTime,
                Regions = GetChecked(regionsTree),
                Districs = GetChecked(districtsTree),
                Cities = GetChecked(citiesTree),
                M4 = GetChecked(personalTree, 4),
                M3 = GetChecked(personalTree, 3),
                M2 = GetChecked(personalTree, 2),
                Client = GetChecked(distributorsTree),
                TypeTT = GetChecked(typesTree, 1),
                SubTypeTT = GetChecked(typesTree, 2),
                CategoryTT = GetChecked(categoriesTree),
                SKU1_Brand = GetChecked(sku1Tree, 1),
                SKU1_Sort = GetChecked(sku1Tree, 2),
                SKU1_CombiProduct = GetChecked(sku1Tree, 3),
                SKU1_SimpleProduct = GetChecked(sku1Tree, 4),
                SKU2_Brand = GetChecked(sku2Tree, 1),
                SKU2_Sort = GetChecked(sku2Tree, 2),
                SKU2_CombiProduct = GetChecked(sku2Tree, 3),
                SKU2_SimpleProduct = GetChecked(sku2Tree, 4),
                Step = stepEdit.Value
            };
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            string message = CheckSettings();
            if (message != null)
            {
                // DialogResult stays unset, so the dialog remains open for a correction.
                XtraMessageBox.Show(message, Resource.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            reportSettings = CreateReportSettings();
            DialogResult = DialogResult.OK;
        }

        #region Component Designer generated code
        /// <summary>
        /// Puts a check-box tree inside a captioned group in the given cell; the span lets SKU2
        /// take the last two columns of the lower row.
        /// </summary>
        private TreeList AddTree(TableLayoutPanel panel, string caption, int column, int row, int columnSpan)
        {
            TreeList tree = new TreeList { Dock = DockStyle.Fill };
            tree.OptionsView.ShowCheckBoxes = true;
            GroupControl group = new GroupControl { Text = caption, Dock = DockStyle.Fill };
            group.Controls.Add(tree);
            panel.Controls.Add(group, column, row);
            panel.SetColumnSpan(group, columnSpan);
            return tree;
        }

        /// <summary>
        /// The default periods are whole months: with today the 15th, AddDays(1 - 15) on a
        /// month-shifted day lands on the 1st and AddDays(-15) on the last day of the month before,
        /// giving the month before last and last month. The list panel is added before the two
        /// bars, so they dock first and the lists fill the rest.
        /// </summary>
        private void InitializeComponent()
        {
            DateTime today = DateTime.Today;
            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(4) };
            dateStart1 = new DateEdit { Width = 100, DateTime = today.AddMonths(-2).AddDays(1 - today.Day) };
            dateEnd1 = new DateEdit { Width = 100, DateTime = today.AddMonths(-1).AddDays(-today.Day) };
            dateStart2 = new DateEdit { Width = 100, DateTime = today.AddMonths(-1).AddDays(1 - today.Day) };
            dateEnd2 = new DateEdit { Width = 100, DateTime = today.AddDays(-today.Day) };
            stepEdit = new NumericUpDown { Width = 60, DecimalPlaces = 2, Minimum = 0.5m, Maximum = 1000, Value = 5 };
            chanelTypeEdit = new ComboBoxEdit { Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
            isCityEdit = new CheckBox { Text = "Cities only", AutoSize = true };
            top.Controls.AddRange(new Control[] {
                new Label { Text = "Period 1: " + Resource.DateFrom, AutoSize = true }, dateStart1, new Label { Text = Resource.DateTo, AutoSize = true }, dateEnd1,
                new Label { Text = "Period 2: " + Resource.DateFrom, AutoSize = true }, dateStart2, new Label { Text = Resource.DateTo, AutoSize = true }, dateEnd2,
                new Label { Text = "Step", AutoSize = true }, stepEdit, new Label { Text = Resource.ChannelType, AutoSize = true }, chanelTypeEdit, isCityEdit });

            TableLayoutPanel lists = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 5, RowCount = 2 };
            for (int i = 0; i < 5; i++)
            {
                lists.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20));
            }
            lists.RowStyles.Add(new RowStyle(SizeType.Percent, 45));
            lists.RowStyles.Add(new RowStyle(SizeType.Percent, 55));
            regionsTree = AddTree(lists, "Regions", 0, 0, 1);
            districtsTree = AddTree(lists, "Districts", 1, 0, 1);
            citiesTree = AddTree(lists, "Cities", 2, 0, 1);
            personalTree = AddTree(lists, "Personnel (M4 / M3 / M2)", 3, 0, 1);
            distributorsTree = AddTree(lists, "Distributors", 4, 0, 1);
            typesTree = AddTree(lists, "Outlet types / subtypes", 0, 1, 1);
            categoriesTree = AddTree(lists, "Outlet categories", 1, 1, 1);
            sku1Tree = AddTree(lists, "SKU1 (LOB / Format / Product / SKU)", 2, 1, 1);
            sku2Tree = AddTree(lists, "SKU2 (LOB / Format / Product / SKU)", 3, 1, 2);

            FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            SimpleButton buttonCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            SimpleButton buttonOk = new SimpleButton { Text = "OK" };
            buttonOk.Click += buttonOk_Click;
            bottom.Controls.AddRange(new Control[] { buttonCancel, buttonOk });

            Controls.Add(lists);
            Controls.Add(top);
            Controls.Add(bottom);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(1180, 640);
            StartPosition = FormStartPosition.CenterScreen;
            Text = Resource.ReportSettings;
        }
        #endregion
    }
}
