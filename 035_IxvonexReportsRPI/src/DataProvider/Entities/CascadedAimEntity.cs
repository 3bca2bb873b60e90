/*
 * Plain property bag describing one cascaded aim. It covers the region, district and city,
 * product, KPI type and value, period, and the DSM, supervisor, settlement, proximity, focus and
 * outlet type, subtype and group it applies to.
 */
using System;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Cascaded aim (retail price goal) entity; DateTime.MinValue is an open period border
    /// </summary>
    public class CascadedAimEntity
    {
        public int RegionId { get; set; }
        public int DistrictId { get; set; }
        public int CityId { get; set; }
        public int ProductCnId { get; set; }
        public int KPITypeId { get; set; }
        /// <summary>
        /// Left unset, both period dates are DateTime.MinValue and so already mean an open border.
        /// </summary>
        public DateTime DateStartPeriod { get; set; }
        public DateTime DateEndPeriod { get; set; }
        public bool IsStartDateApproved { get; set; }
        public bool IsEndDateApproved { get; set; }
        public int DSMId { get; set; }
        public int SupervisorId { get; set; }
        public int SettlementId { get; set; }
        public int ProximityId { get; set; }
        public bool IsFocused { get; set; }
        public int OlTypeId { get; set; }
        public int OlSubTypeId { get; set; }
        public int OlGroupId { get; set; }
        /// <summary>
        /// The only reference-typed property, so it starts as null while the ids start at 0 and the
        /// flags at false.
        /// </summary>
        public string KPIValue { get; set; }
    }
}
