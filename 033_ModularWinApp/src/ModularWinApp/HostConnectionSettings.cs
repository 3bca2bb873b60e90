/*
 * Keeps the application's database connection settings in static state, fills them from a per-user
 * XML file or from app settings, checks them by opening a SQL connection, and promotes them when
 * that check succeeds. TestConnection is the entry point. If no candidate settings exist, it loads
 * them through SetConnectionStringToDefault. It then opens a connection with
 * TestConnectionSettings. On success it copies them into ActiveConnectionSettings, hands the
 * connection string to the data-access and logging layers, saves the file and, for a new server,
 * appends it to the Servers list in the exe configuration.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;
using SyraRix.Core.Common.Logging;
using SyraRix.HostApplication.Host.Models;

namespace ModularWinApp
{
    public static class HostConnectionSettings
    {
        private const string CompanyDirectory = "SyraRix";
        private const string ProgramDirectory = "CyvaLia";
        private const string FileName = "ConnectionSettings.xml";

        /// <summary>
        /// Server names offered for selection; UpdateServerList adds to it when a server that is
        /// not yet listed connects successfully.
        /// </summary>
        public static List<string> Servers = new List<string>();
        public static List<string> DataBases = new List<string>();

        public static ConnectionSettings ActiveConnectionSettings { get; set; }
        public static ConnectionSettings TestConnectionSettings { get; set; }

        static HostConnectionSettings()
        {
            try
            {
                // A missing "Servers" key gives null, so Split throws and the four built-in host
                // names are used instead. "a;b" yields two entries.
                Servers.AddRange(ConfigurationManager.AppSettings["Servers"].Split(';'));
            }
            catch (Exception)
            {
                Servers.Add("db1.example");
                Servers.Add("db2.example");
                Servers.Add("db3.example");
                Servers.Add("db4.example");
            }
            DataBases.Add("SalesWorks");
            DataBases.Add("LDB");
        }

        /// <summary>
        /// Per-user path, for example &lt;LocalApplicationData&gt;\SyraRix\ALLEREL
        /// Reporting\ConnectionSettings.xml.
        /// </summary>
        private static string PathToSettingsFile
        {
            // The path is built from the two directory constants and the file name. PrepareWriting
            // creates the same two directories, so both must stay in step.
            get
            {
                string companyDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), CompanyDirectory);
                string programDirectory = Path.Combine(companyDirectory, ProgramDirectory);

                string result = Path.Combine(programDirectory, FileName);

                return result;
            }
        }

        /// <summary>
        /// Returns true only if the connection opens and every follow-up step succeeds. If a later
        /// step throws, ActiveConnectionSettings may already hold the new copy even though false is
        /// returned.
        /// </summary>
        public static bool TestConnection()
        {
            // Loading defaults can throw, for example when "IntegratedSecurity" is missing and
            // bool.Parse fails; that counts as a failed test.
            if (TestConnectionSettings == null || TestConnectionSettings.IsEmpty)
            {
                try
                {
                    SetConnectionStringToDefault();
                }
                catch (Exception)
                {
                    return false;
                }
            }

            var sqlConnection = new System.Data.SqlClient.SqlConnection(TestConnectionSettings.ConnectionString);

            bool result = true;

            try
            {
                sqlConnection.Open();

                // Active gets a copy, so later edits to the test settings do not change the
                // settings in use.
                ActiveConnectionSettings = TestConnectionSettings.CreateCopy();
                Ixvonex.Reports.DataAccess.HostConfiguration.DBSqlConnection = ActiveConnectionSettings.ConnectionString;
                Ixvonex.Reports.DataAccess.DataAccessLayer.SetConnectionStringToDefault();
                Ixvonex.Reports.DataAccess.DataAccessLayer.OpenConnection();
                // The directories must exist before SaveDataToProfile opens the file with
                // FileMode.Create, which otherwise throws.
                PrepareWriting();
                SaveDataToProfile();

                if (!Servers.Contains(ActiveConnectionSettings.ServerName))
                {
                    UpdateServerList();
                }

                AllerelLogger.SetConnectionConfig(Ixvonex.Reports.DataAccess.HostConfiguration.DBSqlConnection, _logUserNameSW, _logUserNameLDB);
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                sqlConnection.Close();
            }

            return result;
        }

        /// <summary>
        /// Read from app settings in SetConnectionStringToDefault and passed to the logger after a
        /// successful test.
        /// </summary>
        static string _logUserNameSW = string.Empty;
        static string _logUserNameLDB = string.Empty;


        /// <summary>
        /// Prefers the saved XML profile, which sets only TestConnectionSettings. If reading it
        /// throws, for instance because the file is absent, it builds settings from the app
        /// settings instead.
        /// </summary>
        static void SetConnectionStringToDefault()
        {
            try
            {
                ReadDataFromProfile();
            }
            catch (Exception)
            {
                // The new test object is replaced by a copy of the active settings at the end of
                // this block.
                ActiveConnectionSettings = new ConnectionSettings();
                TestConnectionSettings = new ConnectionSettings();

                ActiveConnectionSettings.ServerName = ConfigurationManager.AppSettings["DataSource"];
                ActiveConnectionSettings.DatabaseName = ConfigurationManager.AppSettings["InitialCatalog"];
                ActiveConnectionSettings.UseWidowsAuth = bool.Parse(ConfigurationManager.AppSettings["IntegratedSecurity"]);

                if (!ActiveConnectionSettings.UseWidowsAuth)
                {
                    ActiveConnectionSettings.UserName = ConfigurationManager.AppSettings["UserId"];
                    ActiveConnectionSettings.Password = ConfigurationManager.AppSettings["Password"];
                }

                // Test and Active start equal but as separate objects.
                TestConnectionSettings = ActiveConnectionSettings.CreateCopy();
            }
            // Runs whether the profile was read or not.
            try
            {
                _logUserNameSW = ConfigurationManager.AppSettings["LogUserNameSW"];
                _logUserNameLDB = ConfigurationManager.AppSettings["LogUserPWDSW"];
            }
            catch
            {
            }
        }

        /// <summary>
        /// Null until a test has succeeded or settings have been assigned.
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                return ActiveConnectionSettings != null ? ActiveConnectionSettings.ConnectionString : null;
            }
        }

        private static void ReadDataFromProfile()
        {
            var xmlSerializer = new XmlSerializer(typeof(ConnectionSettings));

            // FileMode.Open throws if the file does not exist; SetConnectionStringToDefault relies
            // on that to fall back.
            var stream = new FileStream(PathToSettingsFile, FileMode.Open, FileAccess.Read);

            try
            {
                var connectionSettings = (ConnectionSettings)xmlSerializer.Deserialize(stream);
                TestConnectionSettings = connectionSettings;
            }
            finally
            {
                stream.Close();
            }
        }

        /// <summary>
        /// Writes a copy of the active settings, replacing any existing file.
        /// </summary>
        private static void SaveDataToProfile()
        {
            var xmlSerializer = new XmlSerializer(typeof(ConnectionSettings));

            var stream = new FileStream(PathToSettingsFile, FileMode.Create, FileAccess.Write);

            try
            {
                ConnectionSettings copiedSettings = ActiveConnectionSettings.CreateCopy();
                xmlSerializer.Serialize(stream, copiedSettings);
            }
            finally
            {
                stream.Close();
            }
        }

        private static void PrepareWriting()
        {
            string companyDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), CompanyDirectory);
            if (!Directory.Exists(companyDirectory))
            {
                Directory.CreateDirectory(companyDirectory);
            }

            string programDirectory = Path.Combine(companyDirectory, ProgramDirectory);
            if (!Directory.Exists(programDirectory))
            {
                Directory.CreateDirectory(programDirectory);
            }
        }

        /// <summary>
        /// Appends the server in memory and in the exe configuration. With Servers [a, b] and new
        /// server c, the stored value becomes "a;b;c". The key is added if it is absent.
        /// </summary>
        private static void UpdateServerList()
        {
            Servers.Add(ActiveConnectionSettings.ServerName);
            System.Configuration.Configuration configuration =
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            KeyValueConfigurationElement serversSetting = configuration.AppSettings.Settings["Servers"];
            if (serversSetting == null)
            {
                configuration.AppSettings.Settings.Add("Servers", String.Join(";", Servers.ToArray()));
            }
            else
            {
                serversSetting.Value = String.Join(";", Servers.ToArray());
            }
            configuration.Save(ConfigurationSaveMode.Modified);

            // Without the refresh, later reads of AppSettings would still return the cached, older
            // list.
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
