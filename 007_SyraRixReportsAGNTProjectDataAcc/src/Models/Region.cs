/*
 * Maps one region row to an object, with Region_id, Region_name and Country_id landing in Id, Name
 * and CountryId.
 */
using BLToolkit.Mapping;

namespace SyraRix.Reports.AGNTProject.Models
{
    /// <summary>
    /// Region as AP.GetRegion returns it.
    /// </summary>
    public class Region
    {
        [MapField("Region_id")]
        public int Id { get; set; }

        [MapField("Region_name")]
        public string Name { get; set; }

        [MapField("Country_id")]
        public int CountryId { get; set; }

        public override string ToString()
        {
            // A bound list shows each region by this name.
            return Name;
        }
    }
}
