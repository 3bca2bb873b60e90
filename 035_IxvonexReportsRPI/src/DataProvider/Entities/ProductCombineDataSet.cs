using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Typed DataSet filled by the ProductCombine provider; column names are the providers' mapped DataSet columns
    /// </summary>
    public class ProductCombineDataSet : DataSet
    {
        public ProductCombineDataSet()
        {
            DataSetName = "ProductCombineDataSet";
            TypedDataSetBuilder.AddTable(this, "ProductCombine",
                "ProductCnIdColumn", typeof(int),
                "ProductCombineNameColumn", typeof(string),
                "ProductCombineShortNameColumn", typeof(string));
        }

        public DataTable ProductCombine
        {
            get { return Tables["ProductCombine"]; }
        }
    }
}
