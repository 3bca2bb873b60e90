using System;
using BLToolkit.Mapping;

namespace SyraRix.Reports.MarketProgramms
{
    /// <summary>
    /// One on-invoice compensation period of an outlet under an activity's goal; PeriodId is 0 until
    /// the row is stored.
    /// </summary>
    public class OnInvoiceModel
    {
        [MapField("Item_id")]
        public int PeriodId { get; set; }
        [MapField("Aim_Id")]
        public int AimId { get; set; }
        [MapField("OL_id")]
        public long OutletId { get; set; }
        public string OutletName { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public decimal DiscountSum { get; set; }
        public decimal DiscountPercent { get; set; }
        public RowStatus Status { get; set; }
        public ErrorTypes? Error { get; set; }
    }
}
