// Stands in for DevExpress.XtraCharts.ChartTitle: a chart's title text.
namespace DevExpress.XtraCharts
{
    public partial class ChartTitle
    {
        public string Text { get; set; }
    }
}
