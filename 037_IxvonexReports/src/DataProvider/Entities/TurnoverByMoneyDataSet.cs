/*
 * Defines the DataSet for the TurnoverByMoney report: one table of nine columns. The table is
 * created and added to Tables in the constructor, and the TurnoverByMoney property returns that
 * same instance.
 */
namespace Ixvonex.Reports.DataProvider.Entities
{
    using System;
    using System.Data;

    /// <summary>
    /// Typed data set of the TurnoverByMoney report: one table "TurnoverByMoney" with the columns its provider fills.
    /// </summary>
    public class TurnoverByMoneyDataSet : DataSet
    {
        /// <summary>
        /// Readonly and set once in the constructor, so the property and Tables always refer to one
        /// table.
        /// </summary>
        private readonly TurnoverByMoneyDataTable tableTurnoverByMoney;

        public TurnoverByMoneyDataSet()
        {
            DataSetName = "TurnoverByMoneyDataSet";
            tableTurnoverByMoney = new TurnoverByMoneyDataTable();
            Tables.Add(tableTurnoverByMoney);
        }

        public TurnoverByMoneyDataTable TurnoverByMoney
        {
            get { return tableTurnoverByMoney; }
        }

        public class TurnoverByMoneyDataTable : DataTable
        {
            public TurnoverByMoneyDataTable()
                : base("TurnoverByMoney")
            {
                Columns.Add("OutletNameColumn", typeof(string));
                Columns.Add("CustomerNameColumn", typeof(string));
                Columns.Add("OutletFactAddressNameColumn", typeof(string));
                // OutletIDColumn is long here, as in the other report sets of this namespace, so
                // outlet ids beyond the Int32 range fit.
                Columns.Add("OutletIDColumn", typeof(long));
                Columns.Add("OutletTypeColumn", typeof(string));
                Columns.Add("DateColumn", typeof(DateTime));
                Columns.Add("SalesInMoneyColumn", typeof(decimal));
                Columns.Add("DZColumn", typeof(decimal));
                Columns.Add("TurnoverDZColumn", typeof(decimal));
            }
        }
    }
}
