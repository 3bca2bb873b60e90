using System;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace SyraRix.HostApplication.Host.Models
{
    /// <summary>
    /// Connection parameters of the host; stored in the user's profile as ConnectionSettings.xml.
    /// </summary>
    [Serializable]
    public class ConnectionSettings
    {
        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public bool UseWidowsAuth { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Gets whether the server or the database is not set.
        /// </summary>
        [XmlIgnore]
        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(ServerName) || string.IsNullOrEmpty(DatabaseName); }
        }

        /// <summary>
        /// Gets the SqlClient connection string; the SQL login is used only without Windows authentication.
        /// </summary>
        [XmlIgnore]
        public string ConnectionString
        {
            get
            {
                var builder = new SqlConnectionStringBuilder();
                builder.DataSource = ServerName ?? string.Empty;
                builder.InitialCatalog = DatabaseName ?? string.Empty;
                builder.IntegratedSecurity = UseWidowsAuth;
                if (!UseWidowsAuth)
                {
                    builder.UserID = UserName ?? string.Empty;
                    builder.Password = Password ?? string.Empty;
                }
                return builder.ConnectionString;
            }
        }

        public ConnectionSettings CreateCopy()
        {
            return (ConnectionSettings)MemberwiseClone();
        }
    }
}
