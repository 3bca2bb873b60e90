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
            procs/fn<name>.sql is also the scalar function fn<name>(a, b, ...) of text SQL: it runs with
            @arg1, @arg2, ... set to the arguments; its value is the first column of its first row.
  Dynamic:  a result set whose only column is named "@@exec" (as for EXEC (@sql)) is not sent: the text in
            each of its rows is run (with the text changes below, and the call's parameters) and its
            results are sent instead:
            SELECT 'SELECT ' || @columns || ' FROM ' || @tableName AS "@@exec";
  Temp:     #name (also "#name" or [#name]) in procedure scripts and text SQL is a temp table of the client's
            own connection: an SQLite temp table that goes when the connection closes or is reset from the
            pool (a procedure script sees the #tables of the connection that calls it).
            ##name is a global temp table: one for every connection, kept for the server's life (not dropped
            when its connection closes). @@SPID is the connection's session id (1, 2, ... in the order the
            connections came; a pooled connection keeps its id), so that a procedure can fill ##final<spid>:
            SELECT 'CREATE TABLE ##final' || @@SPID || ' (...)' AS "@@exec";
  Types:    a column without a declared type (an expression) is typed by its values (integers: int,
            or bigint if large; reals: float; else nvarchar) unless its alias names the type after a
            colon: SELECT MAX(SaleDate) AS "LastSale:datetime", 1 AS "IsActive:bit".
  Outputs:  a result set whose columns are all named "@..." is not sent: its first row sets the output
            parameters of the same names, and a column "@RETURN_VALUE" sets the return status
            (default 0): SELECT @Total + 1 AS "@Total", 0 AS "@RETURN_VALUE". An output parameter not
            set keeps the value it was sent with. (In sp_executesql text, an output parameter that the
            client itself names @RETURN_VALUE is set like any other output.)
  Errors:   SELECT raiserror('message') (or any SQLite error) fails the call: the client gets a
            SqlException (class 16, number 50000; 2812 for an unknown procedure). Name a check's
            column "@..." so that it sends no result set when it passes:
            SELECT raiserror('No such report') AS "@check" WHERE NOT EXISTS (...);
            raiserror(msg, severity, state) sends that class and state (else 16 and 1).
  Functions: getdate(), newid(), len(s), raiserror(msg), suser_sname() (the login), plus SQLite's own.
  Text:     the project's CommandType.Text SQL runs here too (batches and sp_executesql), after these
            changes: "dbo." / "[dbo]." / "LDB.dbo." dropped, WITH (NOLOCK) dropped, SET NOCOUNT/ANSI/...
            ON|OFF dropped, ISNULL( -> IFNULL(, SCOPE_IDENTITY() -> last_insert_rowid(),
            N'..' -> '..', SELECT TOP n ... -> SELECT ... LIMIT n, (max) and COLLATE DATABASE_DEFAULT
            dropped, "4AND" -> "4 AND", INSERT t -> INSERT INTO t, SELECT ... INTO #t FROM ... -> CREATE
            TABLE #t AS SELECT ... FROM ..., IF OBJECT_ID('tempdb..#t') IS NOT NULL DROP TABLE #t and
            EXEC sys.sp_MSdroptemptable @tname = '#t' -> DROP TABLE IF EXISTS #t, @@TRANCOUNT -> the
            connection's open transactions, SET FMTONLY ON <query> SET FMTONLY OFF -> <query> LIMIT 0.
            A line "EXEC [@status =] name @a = 1, @b = 'x', @c = @p0, @d = @p1 OUTPUT" (or a batch that is only
            a procedure name) calls procedure name; @p0 is the batch's parameter, @p1 gets output @d and
            @status the return status (LINQ to SQL's "EXEC @RETURN_VALUE = [dbo].[x] @a = @p0").
  Bulk:     SqlBulkCopy works: its sp_tablecollations_100 query, "insert bulk T (...)" and the rows it sends
            (BULK LOAD message) are inserted into table T (or #T) in one savepoint.
*/
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStub
{
    /// <summary>
    /// Reads the --port, --settings and --root pairs and fills in the root folder and settings file
    /// when they are absent. It then loads the one shared Database, accepts TCP connections forever
    /// and runs a Session for each on its own background thread. Unlike SQL Server, which listens
    /// on 1433 by default, it binds only the loopback address, and a port of 0 lets the system
    /// choose.
    /// </summary>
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
