// Stands in for DevExpress.XtraCharts.SeriesPointCollection.
using System.Collections.Generic;

namespace DevExpress.XtraCharts
{
    public partial class SeriesPointCollection : List<SeriesPoint>
    {
    }
}
