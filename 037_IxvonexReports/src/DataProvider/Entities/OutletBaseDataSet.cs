/*
 * Holds the OutletBase report rows in one ReportEntriesDataTable, named "OutletBase". The
 * constructor builds the table and adds it to Tables, and ReportEntries returns that same
 * instance, so rows added through either path land in one table. With forty-three typed columns it
 * is the widest table here. Columns keep the order in which they are added, which matters to any
 * reader that works by index.
 */
namespace Ixvonex.Reports.DataProvider.Entities
{
    using System;
    using System.Data;

    /// <summary>
    /// Typed data set of the OutletBase report: one table "OutletBase" with the columns its provider fills.
    /// </summary>
    public class OutletBaseDataSet : DataSet
    {
        private readonly ReportEntriesDataTable tableReportEntries;

        public OutletBaseDataSet()
        {
            DataSetName = "OutletBaseDataSet";
            tableReportEntries = new ReportEntriesDataTable();
            Tables.Add(tableReportEntries);
        }

        public ReportEntriesDataTable ReportEntries
        {
            get { return tableReportEntries; }
        }

        public class ReportEntriesDataTable : DataTable
        {
            public ReportEntriesDataTable()
                : base("OutletBase")
            {
                // OutletIDColumn comes first, at index 0, and is a long.
                Columns.Add("OutletIDColumn", typeof(long));
                Columns.Add("OutletExternalCodeColumn", typeof(string));
                Columns.Add("OutletSubTypeColumn", typeof(string));
                Columns.Add("OutletTypeColumn", typeof(string));
                Columns.Add("OutletNameColumn", typeof(string));
                Columns.Add("OutletDeliveryAddressColumn", typeof(string));
                Columns.Add("OutletTradingNameColumn", typeof(string));
                Columns.Add("OutletAddressColumn", typeof(string));
                Columns.Add("OutletStatusColumn", typeof(string));
                Columns.Add("DistrictNameColumn", typeof(string));
                Columns.Add("CityNameColumn", typeof(string));
                Columns.Add("OutletDirectorColumn", typeof(string));
                // The four sales columns are decimals, so their values keep exact fractional
                // digits.
                Columns.Add("PrevMonthBottledSalesColumn", typeof(decimal));
                Columns.Add("PrevMonthKegSalesColumn", typeof(decimal));
                Columns.Add("CurMonthBottledSalesColumn", typeof(decimal));
                Columns.Add("CurMonthKegSalesColumn", typeof(decimal));
                // The equipment and visit columns are ints; PlanedVisitsCountColumn must be
                // referenced with the spelling written here.
                Columns.Add("FridgeNumberColumn", typeof(int));
                Columns.Add("CoolerNumberColumn", typeof(int));
                Columns.Add("PlanedVisitsCountColumn", typeof(int));
                Columns.Add("TotalVisitsCountColumn", typeof(int));
                Columns.Add("ProximityFactorColumn", typeof(string));
                // The phone, fax, email and contact-person columns are plain strings, and the
                // table enforces no format on them.
                Columns.Add("OutletPhoneColumn", typeof(string));
                Columns.Add("OutletFaxColumn", typeof(string));
                Columns.Add("OutletEmailColumn", typeof(string));
                Columns.Add("OutletPurchaseManagerColumn", typeof(string));
                Columns.Add("OutletMarketingManagerColumn", typeof(string));
                Columns.Add("OutletMarketingManagerPhoneColumn", typeof(string));
                Columns.Add("OutletAccountantColumn", typeof(string));
                Columns.Add("OutletAccountantPhoneColumn", typeof(string));
                // ContractNumberColumn stays a string, while ContractDateColumn is a DateTime that
                // allows DBNull like every other column.
                Columns.Add("ContractNumberColumn", typeof(string));
                Columns.Add("ContractDateColumn", typeof(DateTime));
                Columns.Add("OutletAccountColumn", typeof(string));
                // The bank columns, ZKPOColumn, VATNColumn and IPNColumn are strings, so the table
                // keeps each value exactly as given, leading zeros included.
                Columns.Add("BankCodeColumn", typeof(string));
                Columns.Add("BankNameColumn", typeof(string));
                Columns.Add("BankAddressColumn", typeof(string));
                Columns.Add("ZKPOColumn", typeof(string));
                Columns.Add("VATNColumn", typeof(string));
                Columns.Add("IPNColumn", typeof(string));
                // OutletSizeColumn and OutletWarehouseSizeColumn are decimals rather than ints.
                Columns.Add("OutletSizeColumn", typeof(decimal));
                Columns.Add("OutletWarehouseSizeColumn", typeof(decimal));
                Columns.Add("AreaInCityColumn", typeof(string));
                // The supervisor and merchandiser names come last, at the final two indexes.
                Columns.Add("SupervisorNameColumn", typeof(string));
                Columns.Add("MerchandiserNameColumn", typeof(string));
            }
        }
    }
}
