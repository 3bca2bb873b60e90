using BLToolkit.Mapping;

namespace SyraRix.Reports.AGNTProject.Models
{
    /// <summary>
    /// Country of a period as AP.GetCountry returns it.
    /// </summary>
    public class Country
    {
        [MapField("Country_id")]
        public int Id { get; set; }

        [MapField("Country_name")]
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
