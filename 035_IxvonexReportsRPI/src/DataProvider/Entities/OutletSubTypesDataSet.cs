using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Typed DataSet filled by the OutletSubTypes provider; column names are the providers' mapped DataSet columns
    /// </summary>
    public class OutletSubTypesDataSet : DataSet
    {
        public OutletSubTypesDataSet()
        {
            DataSetName = "OutletSubTypesDataSet";
            TypedDataSetBuilder.AddTable(this, "OutletSubType",
                "OLSubTypeIdColumn", typeof(int),
                "OLSubTypeNameColumn", typeof(string),
                "OLTypeIdColumn", typeof(int),
                "StatusColumn", typeof(int));
        }

        public DataTable OutletSubType
        {
            get { return Tables["OutletSubType"]; }
        }
    }
}
