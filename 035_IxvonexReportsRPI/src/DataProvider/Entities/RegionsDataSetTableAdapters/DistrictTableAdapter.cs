/*
 * Declares a public class whose only member is an empty parameterless constructor, so its
 * instances hold no state and do nothing.
 */
using System.Data.SqlClient;
using System.Data.Common;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.Common.DataSourceInterfaces;
using Ixvonex.Reports.DataAccess.DataAccess;

namespace Ixvonex.Reports.RPI.DataProvider.Entities.RegionsDataSetTableAdapters
{
    public class DistrictTableAdapter
    {
        public DistrictTableAdapter()
        {
        }
    }
}
