/*
 * Covers the static connection-string handling of DataAccessLayer without a reachable server. A
 * failed check leaves the current string in place, and IsLDB is derived from the Initial Catalog
 * of HostConfiguration.DBSqlConnection.
 */
using System.Data.SqlClient;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.DataAccess.Exceptions;
using Xunit;

namespace Tests
{
    public class DataAccessLayerTests
    {
        [Fact]
        public void ConnectionCheckToClosedPortFailsAndKeepsCurrentString()
        {
            DataAccessLayer.SetConnectionStringToDefault();
            // The string in use is captured first, so the test can show the failed switch left it
            // unchanged.
            string before = DataAccessLayer.ConnectionString.ConnectionString;
            // Port 1 on loopback: nothing listens there.
            const string closed = "Data Source=127.0.0.1,1;Initial Catalog=LDB;User ID=u;Password=p;Connect Timeout=2;Pooling=false";

            // The check reports the failure through its return value, while SetConnectionString
            // throws ConnectionFailedException with the cause as its inner exception.
            Assert.NotNull(DataAccessLayer.CheckConnectionString(closed));
            var ex = Assert.Throws<ConnectionFailedException>(() => DataAccessLayer.SetConnectionString(closed));
            Assert.NotNull(ex.InnerException);
            Assert.Equal(before, DataAccessLayer.ConnectionString.ConnectionString);
        }

        [Fact]
        public void IsLdbReadsTheInitialCatalogOfTheHostSetting()
        {
            // The host setting is static, so it is saved and restored in finally for the tests
            // that follow.
            string saved = HostConfiguration.DBSqlConnection;
            try
            {
                HostConfiguration.DBSqlConnection = "Data Source=127.0.0.1,1;Initial Catalog=LDB";
                // Setting the default works even though nothing listens on port 1, so it does not
                // open a connection.
                DataAccessLayer.SetConnectionStringToDefault();
                Assert.True(DataAccessLayer.IsLDB);
                // The same catalog in lower case gives false, so the comparison is case-sensitive.
                HostConfiguration.DBSqlConnection = "Data Source=127.0.0.1,1;Initial Catalog=ldb";
                DataAccessLayer.SetConnectionStringToDefault();
                Assert.False(DataAccessLayer.IsLDB);
            }
            finally
            {
                HostConfiguration.DBSqlConnection = saved;
                DataAccessLayer.SetConnectionStringToDefault();
            }
        }
    }
}
