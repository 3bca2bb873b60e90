/*
 * Holds one run's choices as plain properties, filled by SettingsForm.CreateReportSettings and
 * read by the report tabs and the data provider.
 */
using System;

namespace CyvaLia.RPTCAnalysis.UserControls.Contracts
{
    /// <summary>
    /// What the settings dialog chose: two periods, comma-joined id lists of the filters (empty for
    /// none) and the PTC band width.
    /// </summary>
    public class ReportSettings
    {
        public DateTime DateStartPeriod1 { get; set; }
        public DateTime DateEndPeriod1 { get; set; }
        public DateTime DateStartPeriod2 { get; set; }
        public DateTime DateEndPeriod2 { get; set; }

        public string Regions { get; set; }
        public string Districs { get; set; }
        public string Cities { get; set; }
        /// <summary>
        /// Keys of the checked personnel nodes at tree levels 4, 3 and 2 respectively.
        /// </summary>
        public string M4 { get; set; }
        public string M3 { get; set; }
        public string M2 { get; set; }
        public string Client { get; set; }
        public string TypeTT { get; set; }
        public string SubTypeTT { get; set; }
        public string CategoryTT { get; set; }

        /// <summary>
        /// Keys at levels 1 to 4 of the first and then the second SKU tree.
        /// </summary>
        public string SKU1_Brand { get; set; }
        public string SKU1_Sort { get; set; }
        public string SKU1_CombiProduct { get; set; }
        public string SKU1_SimpleProduct { get; set; }
        public string SKU2_Brand { get; set; }
        public string SKU2_Sort { get; set; }
        public string SKU2_CombiProduct { get; set; }
        public string SKU2_SimpleProduct { get; set; }

        /// <summary>
        /// Taken from stepEdit: 0.5 to 1000 with two decimals, 5 by default.
        /// </summary>
        public decimal Step { get; set; }
    }
}
