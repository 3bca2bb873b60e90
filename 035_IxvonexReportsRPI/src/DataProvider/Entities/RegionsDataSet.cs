/*
 * A DataSet of four territory tables, Country, Region, District and City, each child holding its
 * parent's id column. AimEditForm filters District rows on "RegionIdColumn" and City rows on
 * "DistrictIdColumn", using these exact column names. Renaming those columns therefore breaks the
 * cascading territory combos. The typed properties read the tables back by the names passed to
 * AddTable.
 */
using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Typed DataSet filled by the Regions provider; column names are the providers' mapped DataSet columns
    /// </summary>
    public class RegionsDataSet : DataSet
    {
        public RegionsDataSet()
        {
            DataSetName = "RegionsDataSet";
            TypedDataSetBuilder.AddTable(this, "Country",
                "CountryIdColumn", typeof(int),
                "CountryNameColumn", typeof(string));
            // RegionRMIdColumn is kept alongside CountryIdColumn; AimEditForm reads only
            // RegionIdColumn and RegionNameColumn from this table.
            TypedDataSetBuilder.AddTable(this, "Region",
                "RegionIdColumn", typeof(int),
                "RegionNameColumn", typeof(string),
                "CountryIdColumn", typeof(int),
                "RegionRMIdColumn", typeof(int));
            TypedDataSetBuilder.AddTable(this, "District",
                "DistrictIdColumn", typeof(int),
                "DistrictNameColumn", typeof(string),
                "RegionIdColumn", typeof(int));
            TypedDataSetBuilder.AddTable(this, "City",
                "CityIdColumn", typeof(int),
                "CityNameColumn", typeof(string),
                "DistrictIdColumn", typeof(int));
        }

        public DataTable Country
        {
            get { return Tables["Country"]; }
        }

        public DataTable Region
        {
            get { return Tables["Region"]; }
        }

        public DataTable District
        {
            get { return Tables["District"]; }
        }

        public DataTable City
        {
            get { return Tables["City"]; }
        }
    }
}
