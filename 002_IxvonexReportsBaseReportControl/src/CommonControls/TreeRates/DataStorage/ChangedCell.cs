using System;

namespace Ixvonex.Reports.BaseReportControl.CommonControls.TreeRates.DataStorage
{
    /// <summary>
    /// An edited cell as it is sent back: row, period, plan/fact marker and the new value.
    /// </summary>
    public class ChangedCell
    {
        public Int32 RowId { get; set; }
        public String PeriodId { get; set; }
        public String PlanOrFact { get; set; }
        public Decimal Value { get; set; }
    }
}
