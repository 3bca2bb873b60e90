using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;

namespace Ixvonex.Reports.BaseReportControl
{
    /// <summary>
    /// The grid of a report table; its default view is a CustomGridView.
    /// </summary>
    public class CustomGridControl : GridControl
    {
        protected override BaseView CreateDefaultView()
        {
            return new CustomGridView(this);
        }
    }
}
