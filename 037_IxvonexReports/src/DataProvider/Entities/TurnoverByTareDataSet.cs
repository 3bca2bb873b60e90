/*
 * Defines the DataSet for the TurnoverByTare report: one table of eleven columns. The table is
 * built and added to Tables in the constructor, and the TurnoverByTare property exposes that same
 * instance.
 */
namespace Ixvonex.Reports.DataProvider.Entities
{
    using System;
    using System.Data;

    /// <summary>
    /// Typed data set of the TurnoverByTare report: one table "TurnoverByTare" with the columns its provider fills.
    /// </summary>
    public class TurnoverByTareDataSet : DataSet
    {
        private readonly TurnoverByTareDataTable tableTurnoverByTare;

        public TurnoverByTareDataSet()
        {
            DataSetName = "TurnoverByTareDataSet";
            tableTurnoverByTare = new TurnoverByTareDataTable();
            Tables.Add(tableTurnoverByTare);
        }

        public TurnoverByTareDataTable TurnoverByTare
        {
            get { return tableTurnoverByTare; }
        }

        public class TurnoverByTareDataTable : DataTable
        {
            /// <summary>
            /// Naming the base table "TurnoverByTare" lets the set find it by that string; adding
            /// the same name twice to one set would throw.
            /// </summary>
            public TurnoverByTareDataTable()
                : base("TurnoverByTare")
            {
                Columns.Add("OutletNameColumn", typeof(string));
                Columns.Add("OutletFactAddressNameColumn", typeof(string));
                Columns.Add("OutletIDColumn", typeof(long));
                Columns.Add("SupervisorNameColumn", typeof(string));
                Columns.Add("MerchandiserNameColumn", typeof(string));
                Columns.Add("DateColumn", typeof(DateTime));
                // Tare and its type are plain strings, while the count and money columns after
                // them are decimal.
                Columns.Add("TareColumn", typeof(string));
                Columns.Add("TareTypeColumn", typeof(string));
                Columns.Add("SalesInCountColumn", typeof(decimal));
                Columns.Add("DZColumn", typeof(decimal));
                Columns.Add("TurnoverDZColumn", typeof(decimal));
            }
        }
    }
}
