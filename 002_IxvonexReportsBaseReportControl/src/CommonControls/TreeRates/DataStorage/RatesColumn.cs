using System;

namespace Ixvonex.Reports.BaseReportControl.CommonControls.TreeRates.DataStorage
{
    /// <summary>
    /// One column of a rates table: its caption, the band it sits in and its data-table name.
    /// </summary>
    class RatesColumn
    {
        public String Name { get; set; }
        public String BandName { get; set; }
        public String DataTableName { get; set; }

        /// <summary>
        /// A header cell "Jan" marked "P" gives the column "Jan" in band "Jan", named "Jan_P";
        /// without a marker the band and data-table name are the caption itself.
        /// </summary>
        public static RatesColumn GetRatesColumn(String caption, String planOrFact)
        {
            return new RatesColumn
            {
                Name = String.IsNullOrEmpty(planOrFact) ? caption : planOrFact,
                BandName = caption,
                DataTableName = String.IsNullOrEmpty(planOrFact) ? caption : caption + "_" + planOrFact,
            };
        }
    }
}
