// Stands in for DevExpress.XtraCharts.Series: a named list of points.
namespace DevExpress.XtraCharts
{
    public partial class Series
    {
        public Series(string name) { Name = name; }

        public string Name { get; set; }
        public SeriesPointCollection Points { get; } = new SeriesPointCollection();
    }
}
