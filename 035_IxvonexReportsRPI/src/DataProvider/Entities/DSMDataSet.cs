using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Typed DataSet filled by the DSM provider; column names are the providers' mapped DataSet columns
    /// </summary>
    public class DSMDataSet : DataSet
    {
        public DSMDataSet()
        {
            DataSetName = "DSMDataSet";
            TypedDataSetBuilder.AddTable(this, "DSM",
                "DSMIdColumn", typeof(int),
                "RMIdColumn", typeof(int),
                "DSMNameColumn", typeof(string));
        }

        public DataTable DSM
        {
            get { return Tables["DSM"]; }
        }
    }
}
