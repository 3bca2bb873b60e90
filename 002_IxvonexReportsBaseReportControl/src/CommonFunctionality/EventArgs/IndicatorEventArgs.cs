/*
 * Carries a grid cell-value change together with the indicator id, period number and plan flag of
 * its column, so a handler gets them all in one argument.
 */
namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality.EventArgs
{
    using DevExpress.XtraGrid.Views.Base;

    /// <summary>
    ///     A value of an indicator changed in a period column.
    /// </summary>
    public class IndicatorEventArgs : System.EventArgs
    {
        public IndicatorEventArgs(CellValueChangedEventArgs cellArgs, int indicatorId, int periodNumber, bool isPlanColumn)
        {
            CellArgs = cellArgs;
            IndicatorId = indicatorId;
            PeriodNumber = periodNumber;
            IsPlanColumn = isPlanColumn;
        }

        /// <summary>
        /// Read-only from outside: every value is fixed by the constructor.
        /// </summary>
        public CellValueChangedEventArgs CellArgs { get; private set; }

        public int IndicatorId { get; private set; }

        public int PeriodNumber { get; private set; }

        public bool IsPlanColumn { get; private set; }
    }
}
