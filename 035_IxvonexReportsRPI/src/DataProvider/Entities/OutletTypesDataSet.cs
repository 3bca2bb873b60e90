using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Typed DataSet filled by the OutletTypes provider; column names are the providers' mapped DataSet columns
    /// </summary>
    public class OutletTypesDataSet : DataSet
    {
        public OutletTypesDataSet()
        {
            DataSetName = "OutletTypesDataSet";
            TypedDataSetBuilder.AddTable(this, "OutletType",
                "OLTypeIdColumn", typeof(int),
                "OLTypeNameColumn", typeof(string),
                "OLGroupIdColumn", typeof(int),
                "StatusColumn", typeof(int));
        }

        public DataTable OutletType
        {
            get { return Tables["OutletType"]; }
        }
    }
}
