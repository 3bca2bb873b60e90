namespace Ixvonex.Reports.BaseReportControl.CommonControls
{
    using Ixvonex.Reports.BaseReportControl.CommonFunctionality;

    /// <summary>
    ///     The period chosen in a control changed.
    /// </summary>
    public class PeriodChangedArgs : System.EventArgs
    {
        public PeriodChangedArgs(DateInterval period)
        {
            Period = period;
        }

        public DateInterval Period { get; private set; }
    }
}
