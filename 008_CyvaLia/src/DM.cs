using System;
using System.Data.Common;
using System.Data.SqlClient;

namespace CyvaLia
{
    /// <summary>
    /// The report's one database connection, made from the OLE DB connection string that AllerelUI builds.
    /// The SQLOLEDB provider reaches SQL Server, so the connection is opened through SqlClient with the
    /// string's server, catalog and login; the OLE DB-only keywords are left out.
    /// </summary>
    static class DM
    {
        public static SqlConnection Connection;

        public static void Connect(string oleDbConnectionString)
        {
            try
            {
                var ole = new DbConnectionStringBuilder { ConnectionString = oleDbConnectionString };
                var csb = new SqlConnectionStringBuilder();
                csb.DataSource = (string)ole["Data Source"];
                csb.InitialCatalog = (string)ole["Initial Catalog"];
                if (ole.ContainsKey("Integrated Security"))
                    csb.IntegratedSecurity = true;
                else
                {
                    csb.UserID = (string)ole["User ID"];
                    csb.Password = (string)ole["Password"];
                }
                Connection = new SqlConnection(csb.ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(ALLERELConst.msgErrorConnect + " (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// A stored procedure call on the open connection, with the report's command timeout.
        /// </summary>
        public static SqlCommand StoredProcedure(string name)
        {
            return new SqlCommand(name, Connection)
            {
                CommandType = System.Data.CommandType.StoredProcedure,
                CommandTimeout = ALLERELConst.CommandTimeout
            };
        }
    }
}
