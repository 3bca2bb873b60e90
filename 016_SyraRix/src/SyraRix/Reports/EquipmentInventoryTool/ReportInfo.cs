using System.Collections.Generic;

namespace SyraRix.Reports.EquipmentInventoryTool
{
    /// <summary>
    /// The settings the inventory results are loaded with, as the settings form collects them.
    /// </summary>
    class ReportInfo
    {
        public ReportInfo()
        {
            CitiesIds = new List<int>();
            StaffingIdsM3 = new List<int>();
            WarehousesLocationIds = new List<int>();
        }

        public List<int> CitiesIds { get; private set; }
        public List<int> StaffingIdsM3 { get; private set; }
        public List<int> WarehousesLocationIds { get; private set; }
        public int? WaveId { get; set; }
        public string WaveName { get; set; }
        public bool ShowNonInvent { get; set; }
    }
}
