using System.Data.SqlClient;
using Ixvonex.Reports.DataAccess;

namespace CreateConnection
{
    /// <summary>
    /// Connection to the SW database server: the server and login the host is connected with.
    /// </summary>
    public class ConnectionToSWDB_V35
    {
        private readonly SqlConnection _connection = new SqlConnection(HostConfiguration.DBSqlConnection);

        public SqlConnection Connection
        {
            get { return _connection; }
        }
    }
}
