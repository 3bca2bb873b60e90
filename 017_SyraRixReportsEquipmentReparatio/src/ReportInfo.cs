using System.Collections.Generic;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality;

namespace SyraRix.Reports.EquipmentReparation
{
    /// <summary>
    /// The settings the reparation report is loaded with.
    /// </summary>
    class ReportInfo
    {
        public ReportInfo()
        {
            StaffingsIds = new List<int>();
            RegionIds = new List<int>();
            PosIds = new List<int>();
            WarehousesIds = new List<int>();
            ServiceCentersIds = new List<int>();
            ApplicationStatusesIds = new List<int>();
            ModelsIds = new List<int>();
            BrandsIds = new List<int>();
            ManufacturersIds = new List<int>();
        }

        public DateInterval ReportDates { get; set; }
        public DateInterval ProductionDates { get; set; }
        public DateInterval RepairDates { get; set; }

        public List<int> StaffingsIds { get; private set; }
        public List<int> RegionIds { get; private set; }
        public List<int> PosIds { get; private set; }
        public List<int> WarehousesIds { get; private set; }
        public List<int> ServiceCentersIds { get; private set; }
        public List<int> ApplicationStatusesIds { get; private set; }
        public List<int> ModelsIds { get; private set; }
        public List<int> BrandsIds { get; private set; }
        public List<int> ManufacturersIds { get; private set; }

        public bool ShowRepeatedApp { get; set; }
        public bool ShowUninstalationApp { get; set; }
        public bool ShowMiscallApp { get; set; }

        public bool DetalizationByWorks { get; set; }
        public bool DetalizationByElements { get; set; }
        public bool DetalizationByBreaks { get; set; }
        public bool DetalizationByBreaksType { get; set; }
    }
}
