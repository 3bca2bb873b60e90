/*
 * Defines the DataSet that holds the ProductsMotion report rows in a single table of 44 typed
 * columns. The constructor builds the table and registers it in Tables. The ReportEntries property
 * hands back that same instance, so code that reaches the table by the property or by the name
 * "ProductsMotion" works on one object. Nothing is loaded here; rows come from whatever fills the
 * set.
 */
namespace Ixvonex.Reports.DataProvider.Entities
{
    using System;
    using System.Data;

    /// <summary>
    /// Typed data set of the ProductsMotion report: one table "ProductsMotion" with the columns its provider fills.
    /// </summary>
    public class ProductsMotionDataSet : DataSet
    {
        /// <summary>
        /// Readonly and set only in the constructor, so it can never point to a table other than
        /// the one held in Tables.
        /// </summary>
        private readonly ReportEntriesDataTable tableReportEntries;

        public ProductsMotionDataSet()
        {
            DataSetName = "ProductsMotionDataSet";
            // The table is created before Tables.Add and added once; a second table named
            // "ProductsMotion" added to this set would throw.
            tableReportEntries = new ReportEntriesDataTable();
            Tables.Add(tableReportEntries);
        }

        /// <summary>
        /// The property is named ReportEntries, but the table itself is named "ProductsMotion".
        /// String lookups must use the table name, as in Tables["ProductsMotion"];
        /// Tables["ReportEntries"] returns null.
        /// </summary>
        public ReportEntriesDataTable ReportEntries
        {
            get { return tableReportEntries; }
        }

        public class ReportEntriesDataTable : DataTable
        {
            /// <summary>
            /// Passing the report name to the base constructor sets TableName, the key by which the
            /// set finds this table. Each Add creates a column that accepts DBNull by default, and
            /// a repeated column name would throw during construction.
            /// </summary>
            public ReportEntriesDataTable()
                : base("ProductsMotion")
            {
                Columns.Add("CustomerNameColumn", typeof(string));
                Columns.Add("SupervisorNameColumn", typeof(string));
                Columns.Add("CityNameColumn", typeof(string));
                Columns.Add("DistrictNameColumn", typeof(string));
                Columns.Add("RegionNameColumn", typeof(string));
                Columns.Add("AreaNameColumn", typeof(string));
                Columns.Add("TerritoryTypeColumn", typeof(string));
                Columns.Add("MerchandiserNameColumn", typeof(string));
                Columns.Add("MerchandiserStatusColumn", typeof(string));
                Columns.Add("OrderDateColumn", typeof(DateTime));
                Columns.Add("OrderedProductVolumeColumn", typeof(decimal));
                Columns.Add("OrderedProductQtyColumn", typeof(decimal));
                Columns.Add("SaledOrderedProductVolumeColumn", typeof(decimal));
                Columns.Add("ToTakeOffProductVolumeColumn", typeof(decimal));
                Columns.Add("RemainsProductVolumeColumn", typeof(decimal));
                Columns.Add("WithoutOrderColumn", typeof(decimal));
                Columns.Add("OverOrderedColumn", typeof(decimal));
                // Outlet ids are 64-bit, while ProductIDColumn below is 32-bit. A product id
                // outside the Int32 range cannot be stored there.
                Columns.Add("OutletIDColumn", typeof(long));
                Columns.Add("OutletExternalCodeColumn", typeof(string));
                Columns.Add("OutletStatusColumn", typeof(string));
                Columns.Add("OutletTypeColumn", typeof(string));
                Columns.Add("OutletSubTypeColumn", typeof(string));
                Columns.Add("OutletNameColumn", typeof(string));
                Columns.Add("OutletDeliveryAddressColumn", typeof(string));
                Columns.Add("OutletTradingNameColumn", typeof(string));
                Columns.Add("OutletAddressColumn", typeof(string));
                Columns.Add("ProductIDColumn", typeof(int));
                Columns.Add("ProductNameColumn", typeof(string));
                Columns.Add("ProductGroupNameColumn", typeof(string));
                Columns.Add("ProductTypeNameColumn", typeof(string));
                Columns.Add("UnitNameColumn", typeof(string));
                Columns.Add("PackingCapacityColumn", typeof(decimal));
                Columns.Add("PackingTypeColumn", typeof(string));
                Columns.Add("ProductCnNameColumn", typeof(string));
                Columns.Add("ProximityFactorColumn", typeof(string));
                Columns.Add("PopulationColumn", typeof(string));
                Columns.Add("RemainsProductQtyColumn", typeof(decimal));
                Columns.Add("RecomendProductVolumeColumn", typeof(decimal));
                Columns.Add("RecomendProductQtyColumn", typeof(decimal));
                Columns.Add("UseRecommnededOrderColumn", typeof(int));
                Columns.Add("VolumeRecommnededOrderColumn", typeof(decimal));
                Columns.Add("IsRecommendedOrderColumn", typeof(int));
                Columns.Add("IsTopColumn", typeof(int));
                Columns.Add("RecOrderCountColumn", typeof(int));
            }
        }
    }
}
