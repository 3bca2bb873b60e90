using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Typed DataSet filled by the KPI provider; column names are the providers' mapped DataSet columns
    /// </summary>
    public class KPIDataSet : DataSet
    {
        public KPIDataSet()
        {
            DataSetName = "KPIDataSet";
            TypedDataSetBuilder.AddTable(this, "KPI",
                "TypeIdColumn", typeof(int),
                "TypeNameColumn", typeof(string));
        }

        public DataTable KPI
        {
            get { return Tables["KPI"]; }
        }
    }
}
