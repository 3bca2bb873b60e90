using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Typed DataSet filled by the Routes provider; column names are the providers' mapped DataSet columns
    /// </summary>
    public class RoutesDataSet : DataSet
    {
        public RoutesDataSet()
        {
            DataSetName = "RoutesDataSet";
            TypedDataSetBuilder.AddTable(this, "Route",
                "RouteIdColumn", typeof(long),
                "RouteNameColumn", typeof(string),
                "MerchIdColumn", typeof(int),
                "CityIdColumn", typeof(int));
        }

        public DataTable Route
        {
            get { return Tables["Route"]; }
        }
    }
}
