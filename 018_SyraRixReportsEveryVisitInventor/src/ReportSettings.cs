using System;
using System.Collections.Generic;

namespace SyraRix.Reports.EveryVisitInventory
{
    /// <summary>
    /// The period and the staff the report is loaded for, as the settings form collects them.
    /// </summary>
    public class ReportSettings
    {
        public ReportSettings()
        {
            StaffIds = new List<int>();
        }

        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public List<int> StaffIds { get; private set; }
    }
}
