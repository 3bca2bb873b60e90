using System.Data.SqlClient;

namespace SyraRix.Core.Common.Logging
{
    /// <summary>
    /// Logger of the host; logs to the report database under its own login.
    /// </summary>
    public static class AllerelLogger
    {
        /// <summary>
        /// Gets the connection string the log is written through.
        /// </summary>
        public static string ConnectionString { get; private set; }

        /// <summary>
        /// Sets the log connection: the given connection string, with the log login when one is configured.
        /// </summary>
        public static void SetConnectionConfig(string connectionString, string logUserName, string logUserPassword)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            if (!string.IsNullOrEmpty(logUserName))
            {
                builder.IntegratedSecurity = false;
                builder.UserID = logUserName;
                builder.Password = logUserPassword ?? string.Empty;
            }
            ConnectionString = builder.ConnectionString;
        }
    }
}
