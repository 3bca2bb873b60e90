/*
 * Loads, checks and saves a contract's investment data through DataProvider, keyed by
 * MainData.ContractId. The month indicators and the budget plan are kept in fields as well as
 * shown, so ValidateData and SaveData work on the loaded tables. The month indicators are handed
 * to IndicatorsGrid together with the planned sign date from MainData. The outlet indicators and
 * the MACO value are only displayed.
 */
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.CommonControls.IndicatorsGrid;
using Ixvonex.Reports.BaseReportControl.CommonControls.IndicatorsGrid.DataAccess;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// The investments tab: the contract's base investment indicators (its target volume edited
    /// here), its investment indicators by month (the target volume plan edited here), the monthly budget plan and the expenses plan, which are
    /// edited here, and the state indicators of its outlets.
    /// </summary>
    public class ContractDetailsInvestments : CommonBaseControl
    {
        private GridControl gridIndicators;
        private GridView viewIndicators;
        internal IndicatorsGrid indicatorsGrid;
        /// <summary>
        /// Held here because IndicatorsGrid receives the table through LoadIndicators rather than
        /// as a grid DataSource.
        /// </summary>
        private DataTable indicators;
        private GridControl gridBudget;
        private GridView viewBudget;
        private Label labelMaco;
        private DataTable budgetPlan;
        private GridControl gridExpenses;
        internal GridView viewExpenses;
        private GridControl gridOutletIndicators;
        private GridView viewOutletIndicators;

        public ContractDetailsInvestments()
        {
            InitializeComponent();
        }

        internal DataTable BudgetPlan
        {
            get { return budgetPlan; }
        }

        internal DataTable BaseIndicators
        {
            get { return gridIndicators.DataSource as DataTable; }
        }

        internal DataTable Indicators
        {
            get { return indicators; }
        }

        internal DataTable Expenses
        {
            get { return gridExpenses.DataSource as DataTable; }
        }

        public override void LoadData()
        {
            gridIndicators.DataSource = DataProvider.GetInvestmentDetails(MainData.ContractId);
            indicators = DataProvider.GetIndicatorsTable(MainData.ContractId);
            indicatorsGrid.LoadIndicators(indicators, MainData.DateSignPlanned);
            budgetPlan = DataProvider.GetBudgetPlan(MainData.ContractId);
            gridBudget.DataSource = budgetPlan;
            gridExpenses.DataSource = DataProvider.GetExpensesPlan(MainData.ContractId);
            gridOutletIndicators.DataSource = DataProvider.GetIndicators(MainData.ContractId,
                CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0], string.Empty);
            // An unsaved contract shows 0 without a query, and N2 prints two decimals in the
            // current culture.
            labelMaco.Text = string.Format("MACO / дал: {0:N2}", MainData.ContractId > 0 ? DataProvider.GetAverageMacoPerDal(MainData.ContractId) : 0m);
        }

        /// <summary>
        /// Every month within the contract's term needs a planned cost above zero, and a target volume
        /// plan above zero (the indicator is marked in the grid otherwise)
        /// </summary>
        public override string ValidateData()
        {
            // Earlier marks are cleared first, so HasErrors reflects only this run.
            indicatorsGrid.ClearErrorIndicators();
            // Every target volume row is checked in each column whose name starts with
            // PERIOD_PLAN, whatever the term; PERIOD_PLAN1 = 10 with PERIOD_PLAN2 = 0 marks the
            // indicator.
            if (indicators != null && indicators.Select("INDICATOR_ID = " + (int)IndicatorType.TargetV).Any(r => indicators.Columns.Cast<DataColumn>()
                .Any(c => c.ColumnName.StartsWith("PERIOD_PLAN") && ConvertEx.ToDecimal(r[c]) <= 0)))
            {
                indicatorsGrid.AddInvalidIndicators(IndicatorType.TargetV);
            }
            // Only months up to the term count: with a term of 12, a zero in month 13 passes, a
            // zero in month 3 fails, and this message wins over the indicator message.
            if (budgetPlan != null && budgetPlan.Rows.Cast<DataRow>()
                .Any(r => ConvertEx.ToInt(r["MONTH_NUM"]) <= MainData.ContractTerm && ConvertEx.ToDecimal(r["PLAN_SUM"]) <= 0))
            {
                return Resource.InvalidCommonTabBudgetPlan;
            }
            return indicatorsGrid.HasErrors ? Resource.InvalidInvestmentsTab : null;
        }

        public override void SaveData()
        {
            if (budgetPlan != null)
            {
                DataProvider.SetBudgetPlan(MainData.ContractId, ConvertEx.ToSqlXml(budgetPlan, new[] { "MONTH_NUM", "PLAN_SUM" }));
            }
            if (indicators != null)
            {
                // The month indicators are written from the grid's SelectedIndicatorsXml, not from
                // the indicators field.
                DataProvider.SetIndicatorsTable(MainData.ContractId, indicatorsGrid.SelectedIndicatorsXml);
            }
            if (BaseIndicators != null)
            {
                // The same two columns of the base indicators go to both calls.
                DataProvider.SetInvestmentsFields(MainData.ContractId, ConvertEx.ToSqlXml(BaseIndicators, new[] { "INDICATOR_ID", "VALUE" }));
                DataProvider.SetIndicatorsSumTable(MainData.ContractId, ConvertEx.ToSqlXml(BaseIndicators, new[] { "INDICATOR_ID", "VALUE" }));
            }
            if (Expenses != null)
            {
                // Only the rows returned by Alive are sent, with their name, month and sum.
                DataProvider.SetExpensesPlan(MainData.ContractId, ConvertEx.ToSqlXml(Alive(Expenses), new[] { "EXPENSE_NAME", "MONTH_NUM", "EXPENSE_SUM" }));
            }
        }

        /// <summary>
        /// The 3 by 2 layout is filled in add order: base indicators, month indicators, budget,
        /// expenses, outlet indicators, and the sixth cell stays empty. New expense rows start in
        /// month 1 with a zero sum. labelMaco is added last, so it docks above the layout.
        /// </summary>
        private void InitializeComponent()
        {
            labelMaco = new Label { Dock = DockStyle.Top, Height = 22 };
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, RowCount = 3, ColumnCount = 2 };
            for (int i = 0; i < 3; i++)
            {
                layout.RowStyles.Add(new RowStyle(SizeType.Percent, 33.3f));
            }
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            gridIndicators = CreateGrid(layout, DockStyle.Fill, true, out viewIndicators);
            indicatorsGrid = new IndicatorsGrid { Dock = DockStyle.Fill };
            layout.Controls.Add(indicatorsGrid);
            gridBudget = CreateGrid(layout, DockStyle.Fill, true, out viewBudget);
            gridExpenses = CreateList(layout, "План расходов", out viewExpenses, row =>
            {
                row["EXPENSE_NAME"] = "Расход";
                row["MONTH_NUM"] = 1;
                row["EXPENSE_SUM"] = 0m;
            });
            gridOutletIndicators = CreateList(layout, "Показатели ТТ договора", out viewOutletIndicators);
            Controls.Add(layout);
            Controls.Add(labelMaco);
        }
    }
}
