/*
 * Starts a helper SQL Server process once for every test in the Database collection, then reads
 * the address it announces on standard output. It points the data access layer's static connection
 * settings at that address before any test runs. xUnit disposes the fixture after the collection's
 * last test, which stops the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using Ixvonex.Reports.DataAccess;
using Xunit;

namespace Tests
{
    /// <summary>Tests marked [Collection("Database")] share one database stand-in (stubs/SqlServer), started on a free port.</summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }

    public class DatabaseFixture : IDisposable
    {
        private readonly Process _server;

        public string ConnectionString { get; private set; }

        public DatabaseFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output folder to the folder holding Reports.slnx; if none
            // exists, GetDirectoryName eventually returns null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "Reports.slnx")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            string dll = Path.Combine(root, "stubs", "SqlServer", "bin", "Debug", "SqlServer.dll");
            // Port 0 lets the server pick a free port, so the address must be read back from its
            // output.
            _server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --port 0")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // The stand-in prints "listening 127.0.0.1,<port>" once it accepts connections.
            string line = _server.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("listening "))
                throw new InvalidOperationException("The SQL Server stand-in did not start (" + dll + "): " + line);
            ConnectionString = "Data Source=" + line.Substring("listening ".Length).Trim() + ";Initial Catalog=LDB;User ID=tester;Password=tester";
            HostConfiguration.DBSqlConnection = ConnectionString;
            DataAccessLayer.SetConnectionStringToDefault();
        }

        public void Dispose()
        {
            if (!_server.HasExited)
                _server.Kill();
            // Kill is skipped when the process has already exited, and the wait is capped at five
            // seconds so disposal does not block indefinitely.
            _server.WaitForExit(5000);
            _server.Dispose();
        }
    }
}
