// Stands in for DevExpress.XtraCharts.Series: a named list of points, filled from the chart's data source by its data members.
using System.Collections.Generic;

namespace DevExpress.XtraCharts
{
    public partial class Series
    {
        public Series(string name) { Name = name; }

        public string Name { get; set; }
        public SeriesPointCollection Points { get; } = new SeriesPointCollection();
        public string ArgumentDataMember { get; set; }
        public List<string> ValueDataMembers { get; } = new List<string>();
    }
}
