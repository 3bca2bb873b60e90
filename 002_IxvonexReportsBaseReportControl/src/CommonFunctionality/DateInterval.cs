/*
 * Holds a From/To date pair in which DateTime.MinValue means the date was not entered.
 */
using System;

namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    public struct DateInterval
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }

        public bool IsValid
        {
            get
            {
                // The interval is valid when both dates are entered or both are left empty. One
                // date alone fails, and the order of the two is not checked.
                var bothDatesEmpty = From == DateTime.MinValue && To == DateTime.MinValue;
                var bothDatesEntered = From != DateTime.MinValue && To != DateTime.MinValue;
                return bothDatesEmpty || bothDatesEntered;
            }
        }
    }
}
