// Stands in for DevExpress.XtraCharts.SeriesPoint: an argument with its values.
namespace DevExpress.XtraCharts
{
    public partial class SeriesPoint
    {
        public SeriesPoint(object argument, params double[] values) { Argument = argument; Values = values; }

        public object Argument { get; set; }
        public double[] Values { get; set; }
    }
}
