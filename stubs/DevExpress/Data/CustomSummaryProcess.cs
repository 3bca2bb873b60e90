// Stands in for DevExpress.Data.CustomSummaryProcess.
namespace DevExpress.Data
{
    public enum CustomSummaryProcess { Start, Calculate, Finalize }
}
