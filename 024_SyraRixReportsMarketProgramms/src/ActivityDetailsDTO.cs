/*
 * Carries the common settings of one activity to the insert and update procedures. The error
 * fields it inherits are read after the save. ActivityId greater than 0 marks an existing
 * activity, which is updated rather than inserted.
 */
using System;

namespace SyraRix.Reports.MarketProgramms
{
    /// <summary>
    /// Common settings of one activity as spDW_MP_InsertAction / spDW_MP_UpdateAction take them.
    /// </summary>
    public class ActivityDetailsDTO : ErrorableDTO
    {
        public int ActivityId { get; set; }
        public int TemplateId { get; set; }
        public string Name { get; set; }
        public int ActivityTypeId { get; set; }
        public int ActivityLevelId { get; set; }
        public bool IsApproved { get; set; }
        public DateTime ActivityStart { get; set; }
        public DateTime ActivityEnd { get; set; }
        /// <summary>
        /// The base periods are nullable here, but ActivityDetailsCommon always fills them from its
        /// date editors.
        /// </summary>
        public DateTime? Period1Start { get; set; }
        public DateTime? Period1End { get; set; }
        public DateTime? Period2Start { get; set; }
        public DateTime? Period2End { get; set; }
        public int MonthsToTrackUpliftAfterEnd { get; set; }
        public bool IsTakeActivePeriodsFromActiveWave { get; set; }
        public string Description { get; set; }
        public bool IsShowInKPK { get; set; }
        public bool IsConsiderConnectionDate { get; set; }
        public string ActivityDescriptionTemplateInKPK { get; set; }
        public bool IsEnableMoreOneAim { get; set; }
        /// <summary>
        /// These decimal settings and OutletQuantity are never set by ActivityDetailsCommon, so
        /// they keep their defaults there.
        /// </summary>
        public decimal ExpectedMarketTrend { get; set; }
        public decimal ExpectedUpLift { get; set; }
        public decimal AverageMACO { get; set; }
        public int OutletQuantity { get; set; }
        public decimal PlannedAddressesInclude { get; set; }
        public int MechanicsPriceType { get; set; }
    }
}
