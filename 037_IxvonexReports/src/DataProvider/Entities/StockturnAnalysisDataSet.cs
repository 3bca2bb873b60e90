/*
 * Defines the DataSet for the StockturnAnalysis report: one table of 20 columns. The table is
 * built and added to Tables in the constructor, and a property of the same name exposes that same
 * instance.
 */
namespace Ixvonex.Reports.DataProvider.Entities
{
    using System;
    using System.Data;

    /// <summary>
    /// Typed data set of the StockturnAnalysis report: one table "StockturnAnalysis" with the columns its provider fills.
    /// </summary>
    public class StockturnAnalysisDataSet : DataSet
    {
        private readonly StockturnAnalysisDataTable tableStockturnAnalysis;

        public StockturnAnalysisDataSet()
        {
            DataSetName = "StockturnAnalysisDataSet";
            tableStockturnAnalysis = new StockturnAnalysisDataTable();
            Tables.Add(tableStockturnAnalysis);
        }

        public StockturnAnalysisDataTable StockturnAnalysis
        {
            get { return tableStockturnAnalysis; }
        }

        public class StockturnAnalysisDataTable : DataTable
        {
            public StockturnAnalysisDataTable()
                : base("StockturnAnalysis")
            {
                // These columns follow the select list of ScriptProvider.StockturnAnalysis one to
                // one and in the same order, from OL_id to DebtType_Name. A column added to the
                // query needs its counterpart here.
                Columns.Add("OutletIDColumn", typeof(long));
                Columns.Add("OutletExternalCodeColumn", typeof(string));
                Columns.Add("OutletTypeColumn", typeof(string));
                Columns.Add("OutletSubTypeColumn", typeof(string));
                Columns.Add("OutletTradingNameColumn", typeof(string));
                Columns.Add("OutletDeliveryAddressColumn", typeof(string));
                Columns.Add("OutletNameColumn", typeof(string));
                Columns.Add("OutletAddressColumn", typeof(string));
                // This column holds text, not a number: the query turns outlet Status 2 into one
                // label and every other value into another.
                Columns.Add("OutletStatusColumn", typeof(string));
                Columns.Add("SupervisorNameColumn", typeof(string));
                Columns.Add("MerchandiserNameColumn", typeof(string));
                Columns.Add("DateColumn", typeof(DateTime));
                // The query takes the route through a LEFT JOIN, so a sale with no matching route
                // leaves this column DBNull.
                Columns.Add("RouteNameColumn", typeof(string));
                Columns.Add("SalesInCountColumn", typeof(decimal));
                Columns.Add("SalesInMoneyColumn", typeof(decimal));
                Columns.Add("DebtInCountColumn", typeof(decimal));
                Columns.Add("DebtInMoneyColumn", typeof(decimal));
                // The query computes SaleAmount as SalesInMoney + DebtInMoney, so 100 + 20 gives
                // 120. DebtAmount repeats DebtInMoney.
                Columns.Add("SaleAmountColumn", typeof(decimal));
                Columns.Add("DebtAmountColumn", typeof(decimal));
                Columns.Add("DebtTypeNameColumn", typeof(string));
            }
        }
    }
}
