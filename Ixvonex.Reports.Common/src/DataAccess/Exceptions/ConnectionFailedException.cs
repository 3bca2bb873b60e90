using System;

namespace Ixvonex.Reports.DataAccess.Exceptions
{
    /// <summary>
    /// Thrown when a connection to the data base cannot be opened with a connection string.
    /// </summary>
    [Serializable]
    public class ConnectionFailedException : Exception
    {
        /// <summary>
        /// Gets the connection string that failed.
        /// </summary>
        public string ConnectionString { get; private set; }

        public ConnectionFailedException(string connectionString, Exception innerException)
            : base("Unable to connect to the data base: " + (innerException != null ? innerException.Message : connectionString), innerException)
        {
            ConnectionString = connectionString;
        }
    }
}
