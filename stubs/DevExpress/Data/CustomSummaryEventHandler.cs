// Stands in for DevExpress.Data.CustomSummaryEventHandler.
namespace DevExpress.Data
{
    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);
}
