// Stands in for DevExpress.Data.CustomSummaryEventArgs: one step of a custom summary calculation.
using System;

namespace DevExpress.Data
{
    public partial class CustomSummaryEventArgs : EventArgs
    {
        public object Item { get; set; }
        public CustomSummaryProcess SummaryProcess { get; set; }
        public object TotalValue { get; set; }
        public object FieldValue { get; set; }
        public bool IsTotalSummary { get; set; }
        public bool IsGroupSummary { get { return !IsTotalSummary; } }
        public int GroupRowHandle { get; set; }
        public int RowHandle { get; set; }
    }
}
