// Stand-in for Microsoft SQL Server: a small TDS 7.4 server on 127.0.0.1 answering from an in-memory SQLite database.
/*
  Start:    dotnet stubs/SqlServer/bin/Debug/SqlServer.dll [--port N] [--settings FILE] [--root DIR]
            The port comes from --port (0 = any free port), else from "port=N" in the settings file
            (default stubs/SqlServer/server.settings). One line "listening 127.0.0.1,<port>" is printed
            on stdout when it accepts connections. Connection string:
            "Data Source=127.0.0.1,<port>;Initial Catalog=LDB;User ID=any;Password=any" (any SQL login;
            no encryption).
  Data:     every data/*.sql (in name order) is run once at start: plain SQLite CREATE TABLE + INSERT.
            Declare columns with SQL Server type names (int, bigint, smallint, tinyint, bit,
            decimal(p,s), money, float, real (4 bytes), datetime, date, nvarchar(n), uniqueidentifier,
            varbinary): the declared type is the type the client reads. Dates are text
            'yyyy-MM-dd' or 'yyyy-MM-dd HH:mm:ss'; GUIDs are upper-case text.
  Procs:    procs/<name>.sql is stored procedure <name> ("dbo.x", "[dbo].[x]", "LDB.dbo.x" and "x" all
            call procs/x.sql; names are case-insensitive). Plain SQLite statements with @param
            placeholders, matched case-insensitively to the parameters the client sends; a parameter
            not sent is NULL, one sent but not used is ignored. Each statement that returns rows is one
            result set, in order. A call runs in a savepoint: on any error its writes are undone.
  Types:    a column without a declared type (an expression) is typed by its values (integers: int,
            or bigint if large; reals: float; else nvarchar) unless its alias names the type after a
            colon: SELECT MAX(SaleDate) AS "LastSale:datetime", 1 AS "IsActive:bit".
  Outputs:  a result set whose columns are all named "@..." is not sent: its first row sets the output
            parameters of the same names, and a column "@RETURN_VALUE" sets the return status
            (default 0): SELECT @Total + 1 AS "@Total", 0 AS "@RETURN_VALUE". An output parameter not
            set keeps the value it was sent with.
  Errors:   SELECT raiserror('message') (or any SQLite error) fails the call: the client gets a
            SqlException (class 16, number 50000; 2812 for an unknown procedure). Name a check's
            column "@..." so that it sends no result set when it passes:
            SELECT raiserror('No such report') AS "@check" WHERE NOT EXISTS (...);
  Functions: getdate(), newid(), len(s), raiserror(msg), suser_sname() (the login), plus SQLite's own.
  Text:     the project's CommandType.Text SQL runs here too (batches and sp_executesql), after these
            changes: "dbo." / "[dbo]." / "LDB.dbo." dropped, WITH (NOLOCK) dropped, SET NOCOUNT/ANSI/...
            ON|OFF dropped, ISNULL( -> IFNULL(, SCOPE_IDENTITY() -> last_insert_rowid(),
            N'..' -> '..', SELECT TOP n ... -> SELECT ... LIMIT n; a line "EXEC name @a = 1, @b = 'x'"
            calls procedure name.
*/
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStub
{
    static class Program
    {
        static int Main(string[] args)
        {
            string root = null, settings = null;
            int port = -1;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--settings") settings = args[i + 1];
                else if (args[i] == "--root") root = args[i + 1];
            }
            root = root ?? FindRoot(AppContext.BaseDirectory);
            settings = settings ?? Path.Combine(root, "server.settings");
            if (port < 0 && File.Exists(settings))
                foreach (var line in File.ReadAllLines(settings))
                    if (line.Trim().StartsWith("port=", StringComparison.OrdinalIgnoreCase))
                        port = int.Parse(line.Trim().Substring(5));

            var db = new Database();
            db.Load(root);
            var listener = new TcpListener(IPAddress.Loopback, Math.Max(port, 0));
            listener.Start();
            Console.WriteLine("listening 127.0.0.1," + ((IPEndPoint)listener.LocalEndpoint).Port);
            Console.Out.Flush();
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(() => new Session(client, db).Run()) { IsBackground = true }.Start();
            }
        }

        /// <summary>The folder holding data/ and procs/: up from the program's own folder.</summary>
        static string FindRoot(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "procs")) && Directory.Exists(Path.Combine(d.FullName, "data")))
                    return d.FullName;
            throw new DirectoryNotFoundException("No data/ and procs/ folders above " + dir);
        }
    }
}
