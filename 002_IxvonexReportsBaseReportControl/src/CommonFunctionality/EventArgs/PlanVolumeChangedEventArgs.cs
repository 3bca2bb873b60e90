/*
 * Event data for a plan volume change; the constructor sets the period number and the value, and
 * the private setters keep handlers from altering them.
 */
namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality.EventArgs
{
    /// <summary>
    ///     The plan volume of a period changed.
    /// </summary>
    public class PlanVolumeChangedEventArgs : System.EventArgs
    {
        public PlanVolumeChangedEventArgs(int periodNumber, decimal value)
        {
            PeriodNumber = periodNumber;
            Value = value;
        }

        public int PeriodNumber { get; private set; }

        public decimal Value { get; private set; }
    }
}
