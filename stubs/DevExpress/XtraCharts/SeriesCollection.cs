// Stands in for DevExpress.XtraCharts.SeriesCollection.
using System.Collections.Generic;

namespace DevExpress.XtraCharts
{
    public partial class SeriesCollection : List<Series>
    {
    }
}
