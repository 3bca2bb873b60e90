using System;

namespace Ixvonex.Reports.RPI.Common
{
    /// <summary>
    /// Contains helpful methods for date
    /// </summary>
    public class DateHelper
    {
        /// <summary>
        /// Indicates if date period is valid
        /// </summary>
        /// <param name="dateFrom">Date from</param>
        /// <param name="dateTo">Date to</param>
        /// <returns>True if date range is valid, false otherwise</returns>
        public static bool ValidatePeriod(DateTime dateFrom, DateTime dateTo)
        {
            // DateTime.MinValue stands for an open end, so a range is rejected only when both ends
            // are set and from is after to; for example 2020-05-01 to 2020-04-01 fails, MinValue
            // to 2020-04-01 passes.
            if (dateFrom > DateTime.MinValue && dateTo > DateTime.MinValue && dateFrom > dateTo)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Test value is DBNull, if so return DateTime.MinValue
        /// </summary>
        /// <param name="value">Value to test</param>
        /// <returns>Returns DateTime.MinValue in case the value is DBNull, value converted to DateTime type otherwise</returns>
        public static DateTime GetDBNullDateChecked(object value)
        {
            DateTime returnValue = DateTime.MinValue;

            // is null
            if (!(value is DBNull))
            {
                try
                {
                    returnValue = Convert.ToDateTime(value);
                }
                catch
                {
                    returnValue = DateTime.MinValue;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Converts date from DateTime to string representation
        /// </summary>
        /// <param name="periodBorderDate">Date</param>
        /// <returns>Date in string representation</returns>
        public static string PeriodBorderToString(DateTime periodBorderDate)
        {
            // MinValue and any year before 1900 both print as the unlimited label, so an open
            // border and a too-early date read the same.
            if (periodBorderDate != DateTime.MinValue)
            {
                // Check for year 1900 because of min date in reporting system is 1900/01/01
                if (periodBorderDate.Year < 1900)
                {
                    return "неограниченный";
                }
                else
                {
                    // Uses the current culture's format, so the text varies with the user's
                    // regional settings.
                    return periodBorderDate.ToString();
                }
            }

            return "неограниченный";
        }

        /// <summary>
        /// Compare only date portion (Year, Month, Day)
        /// </summary>
        /// <param name="checkedDate">Date to check</param>
        /// <param name="baseDate">Base date</param>
        /// <returns>True if checkedDate portion of date is less than baseDate portion of date, false otherwise</returns>
        public static bool IsYearMonthDayLess(DateTime checkedDate, DateTime baseDate)
        {
            // Time of day is dropped, so 2020-04-01 23:59 is not less than 2020-04-01 00:00.
            return (new DateTime(checkedDate.Year, checkedDate.Month, checkedDate.Day) < new DateTime(baseDate.Year, baseDate.Month, baseDate.Day));
        }
    }
}
