using System;
using SyraRix.Reports.BudgetManagement.Utility;

namespace SyraRix.Reports.BudgetManagement
{
    /// <summary>
    /// The settings of the report: the budget year, the activity type, the channel (-1 for all) and the date.
    /// </summary>
    public class BudgetParameters
    {
        public int Year { get; set; }

        public ActivityType ActivityType { get; set; }

        public int Channel { get; set; }

        public DateTime CurrentDate { get; set; }
    }
}
