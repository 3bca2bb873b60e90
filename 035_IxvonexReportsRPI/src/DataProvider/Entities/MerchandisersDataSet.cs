using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Typed DataSet filled by the Merchandisers provider; column names are the providers' mapped DataSet columns
    /// </summary>
    public class MerchandisersDataSet : DataSet
    {
        public MerchandisersDataSet()
        {
            DataSetName = "MerchandisersDataSet";
            TypedDataSetBuilder.AddTable(this, "Merchandiser",
                "MerchIdColumn", typeof(int),
                "MerchandiserNameColumn", typeof(string),
                "SupervisorIdColumn", typeof(int),
                "StatusColumn", typeof(int));
        }

        public DataTable Merchandiser
        {
            get { return Tables["Merchandiser"]; }
        }
    }
}
