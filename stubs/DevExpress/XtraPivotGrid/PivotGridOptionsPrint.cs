// Stands in for DevExpress.XtraPivotGrid.PivotGridOptionsPrint: which headers a printed pivot shows.
using DevExpress.Utils;

namespace DevExpress.XtraPivotGrid
{
    public partial class PivotGridOptionsPrint
    {
        public DefaultBoolean PrintFilterHeaders { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean PrintColumnHeaders { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean PrintDataHeaders { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean PrintRowHeaders { get; set; } = DefaultBoolean.Default;
        public bool PrintHeadersOnEveryPage { get; set; }
    }
}
