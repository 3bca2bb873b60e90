/*
 * Loads and saves a contract's condition tree, its allow-SKU flag and its monthly volumes by SKU
 * through DataProvider, keyed by MainData.ContractId. LoadData takes the flag from the first row
 * of the tree's table. ValidateData compares the SKU grid against what was loaded, and SaveData
 * writes the flag and the SKU rows.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// The conditions tab: the tree of the contract's conditions, whether SKUs may be added and the
    /// volume terms by SKU, which are edited here.
    /// </summary>
    public class ContractDetailsConditions : CommonBaseControl
    {
        private TreeList treeList;
        private CheckBox checkAllowAddSku;
        private GridControl gridSku;
        internal GridView viewSku;

        public ContractDetailsConditions()
        {
            InitializeComponent();
        }

        public TreeList TreeList
        {
            get { return treeList; }
        }

        internal DataTable SkuConditions
        {
            get { return gridSku.DataSource as DataTable; }
        }

        internal bool AllowAddSku
        {
            get { return checkAllowAddSku.Checked; }
            set { checkAllowAddSku.Checked = value; }
        }

        public override void LoadData()
        {
            DataTable conditions = DataProvider.GetConditionsFields(MainData.ContractId);
            treeList.DataSource = conditions;
            treeList.ExpandAll();
            gridSku.DataSource = DataProvider.GetConditionsBySKU(MainData.ContractId);
            // False when the conditions table is null or empty; only the first row's ALLOW_ADD_SKU
            // is read.
            AllowAddSku = conditions != null && conditions.Rows.Count > 0 && ConvertEx.ToBool(conditions.Rows[0]["ALLOW_ADD_SKU"]);
        }

        /// <summary> A contract that does not allow adding SKUs keeps only the SKUs it already had: another one refuses the save </summary>
        public override string ValidateData()
        {
            if (AllowAddSku || SkuConditions == null)
            {
                return null;
            }
            // A row's name at load time comes from its Original version, and rows added in the
            // grid have none. For example, with A and B loaded and A renamed to C, had is {A, B}
            // and the row now named C is refused.
            var had = SkuConditions.Rows.Cast<DataRow>().Where(r => r.HasVersion(DataRowVersion.Original)).Select(r => r["SKU_NAME", DataRowVersion.Original]).ToList();
            return Alive(SkuConditions).Rows.Cast<DataRow>().Any(r => !had.Contains(r["SKU_NAME"])) ? "Договор не разрешает добавлять SKU: отметьте «Разрешено добавлять SKU» или удалите новые SKU на вкладке \"" + Resource.TabConditions + "\"" : null;
        }

        public override void SaveData()
        {
            DataProvider.SetConditionsFields(MainData.ContractId, AllowAddSku);
            if (SkuConditions != null)
            {
                // Only the SKU_NAME and MONTH_DAL columns are sent, for the rows returned by
                // Alive.
                DataProvider.SetConditionsBySKU(MainData.ContractId, ConvertEx.ToSqlXml(Alive(SkuConditions), new[] { "SKU_NAME", "MONTH_DAL" }));
            }
        }

        /// <summary> The whole tree is printed expanded </summary>
        public void PrepareToExport()
        {
            treeList.ExpandAll();
        }

        public void RestoreAfterExport()
        {
        }

        /// <summary>
        /// New SKU rows start named "SKU" with zero volume, so such a row counts as new in
        /// ValidateData unless a loaded SKU had that name.
        /// </summary>
        private void InitializeComponent()
        {
            checkAllowAddSku = new CheckBox { Text = "Разрешено добавлять SKU", Dock = DockStyle.Top };
            treeList = new TreeList { Dock = DockStyle.Fill, KeyFieldName = "ID", ParentFieldName = "PARENT_ID" };
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(treeList);
            gridSku = CreateList(split.Panel2, "Условия по объему SKU, дал/мес", out viewSku, row =>
            {
                row["SKU_NAME"] = "SKU";
                row["MONTH_DAL"] = 0m;
            });
            Controls.Add(split);
            Controls.Add(checkAllowAddSku);
        }
    }
}
