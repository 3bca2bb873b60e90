/*
 * Maps one period row to an object: Id and Name take the Period_id and Period_name columns, while
 * DateFrom, DateTo and Status are matched by their own names.
 */
using System;
using BLToolkit.Mapping;

namespace SyraRix.Reports.AGNTProject.Models
{
    /// <summary>
    /// Calculation period as AP.GetPeriod returns it.
    /// </summary>
    public class Period
    {
        [MapField("Period_id")]
        public int Id { get; set; }

        [MapField("Period_name")]
        public string Name { get; set; }

        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        public int Status { get; set; }

        public override string ToString()
        {
            // A combo or list bound to periods shows the name this returns.
            return Name;
        }
    }
}
