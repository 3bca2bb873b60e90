using System.Collections.Generic;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality;

namespace SyraRix.Reports.EquipmentAccounting
{
    /// <summary>
    /// The settings the report is loaded with, as the settings form collects them.
    /// </summary>
    class ReportInfo
    {
        public ReportInfo()
        {
            StaffingsIds = new List<int>();
            PosIds = new List<int>();
            WarehousesIds = new List<int>();
            ContractStatusIds = new List<int>();
            ModelsIds = new List<int>();
            BrandsIds = new List<int>();
            ManufacturersIds = new List<int>();
            TechConditionIds = new List<int>();
            OrderStatusIds = new List<int>();
        }

        public DateInterval ReportDates { get; set; }
        public bool DoShowTransitions { get; set; }
        public bool IsExportMode { get; set; }

        public List<int> StaffingsIds { get; private set; }
        public List<int> PosIds { get; private set; }
        public List<int> WarehousesIds { get; private set; }
        public List<int> ContractStatusIds { get; private set; }
        public List<int> ModelsIds { get; private set; }
        public List<int> BrandsIds { get; private set; }
        public List<int> ManufacturersIds { get; private set; }
        public List<int> TechConditionIds { get; private set; }
        public List<int> OrderStatusIds { get; private set; }

        public DateInterval ProductionDates { get; set; }
        public DateInterval RepairDates { get; set; }
        public DateInterval InvoiceDates { get; set; }
        public DateInterval ReservationDates { get; set; }
        public DateInterval ContractDates { get; set; }
        public DateInterval InstalationDates { get; set; }
        public DateInterval ReturningDates { get; set; }
    }
}
