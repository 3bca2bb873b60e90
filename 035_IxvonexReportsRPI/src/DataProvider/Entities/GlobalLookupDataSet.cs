using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Typed DataSet filled by the GlobalLookup provider; column names are the providers' mapped DataSet columns
    /// </summary>
    public class GlobalLookupDataSet : DataSet
    {
        public GlobalLookupDataSet()
        {
            DataSetName = "GlobalLookupDataSet";
            TypedDataSetBuilder.AddTable(this, "GlobalLookup",
                "TableNameColumn", typeof(string),
                "FieldNameColumn", typeof(string),
                "LKeyColumn", typeof(long),
                "LValueColumn", typeof(string),
                "StatusColumn", typeof(int));
        }

        public DataTable GlobalLookup
        {
            get { return Tables["GlobalLookup"]; }
        }
    }
}
