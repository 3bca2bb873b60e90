using System.Data;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// The conditions tab: the tree of the contract's conditions and whether SKUs may be added.
    /// </summary>
    public class ContractDetailsConditions : CommonBaseControl
    {
        private TreeList treeList;
        private CheckBox checkAllowAddSku;

        public ContractDetailsConditions()
        {
            InitializeComponent();
        }

        public TreeList TreeList
        {
            get { return treeList; }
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
            AllowAddSku = conditions != null && conditions.Rows.Count > 0 && ConvertEx.ToBool(conditions.Rows[0]["ALLOW_ADD_SKU"]);
        }

        public override void SaveData()
        {
            DataProvider.SetConditionsFields(MainData.ContractId, AllowAddSku);
        }

        /// <summary> The whole tree is printed expanded </summary>
        public void PrepareToExport()
        {
            treeList.ExpandAll();
        }

        public void RestoreAfterExport()
        {
        }

        private void InitializeComponent()
        {
            checkAllowAddSku = new CheckBox { Text = "Разрешено добавлять SKU", Dock = DockStyle.Top };
            treeList = new TreeList { Dock = DockStyle.Fill, KeyFieldName = "ID", ParentFieldName = "PARENT_ID" };
            Controls.Add(treeList);
            Controls.Add(checkAllowAddSku);
        }
    }
}
