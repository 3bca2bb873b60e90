// Stands in for DevExpress.XtraCharts.ChartTitleCollection.
using System.Collections.Generic;

namespace DevExpress.XtraCharts
{
    public partial class ChartTitleCollection : List<ChartTitle>
    {
    }
}
