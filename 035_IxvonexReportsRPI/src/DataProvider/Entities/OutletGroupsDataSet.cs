using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Typed DataSet filled by the OutletGroups provider; column names are the providers' mapped DataSet columns
    /// </summary>
    public class OutletGroupsDataSet : DataSet
    {
        public OutletGroupsDataSet()
        {
            DataSetName = "OutletGroupsDataSet";
            TypedDataSetBuilder.AddTable(this, "OutletGroup",
                "OLGroupIdColumn", typeof(int),
                "OLGroupNameColumn", typeof(string),
                "StatusColumn", typeof(int));
        }

        public DataTable OutletGroup
        {
            get { return Tables["OutletGroup"]; }
        }
    }
}
