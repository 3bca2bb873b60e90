using DevExpress.Data.PivotGrid;

namespace Ixvonex.Reports
{
    /// <summary>
    /// The summary type dialog of part 030 (CyvaLia.CustomSummaryType), under the name the outlets report uses.
    /// </summary>
    public class CustomSummaryType : CyvaLia.CustomSummaryType
    {
        public CustomSummaryType()
        {
        }

        public CustomSummaryType(PivotSummaryType tp)
            : base(tp)
        {
        }
    }
}
