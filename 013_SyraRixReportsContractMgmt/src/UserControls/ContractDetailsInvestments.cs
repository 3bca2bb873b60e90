using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// The investments tab: the contract's base investment indicators, its investments by period
    /// and the monthly budget plan, which is edited here.
    /// </summary>
    public class ContractDetailsInvestments : CommonBaseControl
    {
        private GridControl gridIndicators;
        private GridView viewIndicators;
        private GridControl gridInvestments;
        private GridView viewInvestments;
        private GridControl gridBudget;
        private GridView viewBudget;
        private Label labelMaco;
        private DataTable budgetPlan;

        public ContractDetailsInvestments()
        {
            InitializeComponent();
        }

        internal DataTable BudgetPlan
        {
            get { return budgetPlan; }
        }

        public override void LoadData()
        {
            gridIndicators.DataSource = DataProvider.GetInvestmentDetails(MainData.ContractId);
            gridInvestments.DataSource = DataProvider.GetIndicatorsTable(MainData.ContractId);
            budgetPlan = DataProvider.GetBudgetPlan(MainData.ContractId);
            gridBudget.DataSource = budgetPlan;
            labelMaco.Text = string.Format("MACO / дал: {0:N2}", MainData.ContractId > 0 ? DataProvider.GetAverageMacoPerDal(MainData.ContractId) : 0m);
        }

        /// <summary> Every month within the contract's term needs a planned cost above zero </summary>
        public override string ValidateData()
        {
            if (budgetPlan != null && budgetPlan.Rows.Cast<DataRow>()
                .Any(r => ConvertEx.ToInt(r["MONTH_NUM"]) <= MainData.ContractTerm && ConvertEx.ToDecimal(r["PLAN_SUM"]) <= 0))
            {
                return Resource.InvalidCommonTabBudgetPlan;
            }
            return null;
        }

        public override void SaveData()
        {
            if (budgetPlan != null)
            {
                DataProvider.SetBudgetPlan(MainData.ContractId, ConvertEx.ToSqlXml(budgetPlan, new[] { "MONTH_NUM", "PLAN_SUM" }));
            }
        }

        private void InitializeComponent()
        {
            labelMaco = new Label { Dock = DockStyle.Top, Height = 22 };
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, RowCount = 3, ColumnCount = 1 };
            for (int i = 0; i < 3; i++)
            {
                layout.RowStyles.Add(new RowStyle(SizeType.Percent, 33.3f));
            }
            gridIndicators = CreateGrid(layout, DockStyle.Fill, false, out viewIndicators);
            gridInvestments = CreateGrid(layout, DockStyle.Fill, false, out viewInvestments);
            gridBudget = CreateGrid(layout, DockStyle.Fill, true, out viewBudget);
            Controls.Add(layout);
            Controls.Add(labelMaco);
        }
    }
}
