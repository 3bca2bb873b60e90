// Stand-in for SQL Server's query engine: runs procedure scripts and T-SQL text on one in-memory SQLite database (conventions: Program.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStub
{
    /// <summary>An error that reaches the client as an ERROR token (SqlException).</summary>
    class SqlError : Exception
    {
        public int Number;
        public byte Class = 16, State = 1;
        public SqlError(string message, int number = 50000) : base(message) { Number = number; }
    }

    /// <summary>A named parameter as the client sent it.</summary>
    class Param
    {
        public string Name;         // with '@'
        public bool IsOutput;
        public TdsType Type;
        public object Value;        // long, bool, double, decimal, DateTime, Guid, string, byte[] or null
    }

    class Column
    {
        public string Name;
        public TdsType Type;
    }

    /// <summary>The outcome of one statement: rows (Columns != null) or a count of changed rows.</summary>
    class StatementResult
    {
        public List<Column> Columns;
        public List<object[]> Rows = new List<object[]>();
        public long Count;
    }

    class Database
    {
        readonly object _lock = new object();
        readonly Dictionary<string, string> _procs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        SqliteConnection _conn;
        int _savepoint;

        /// <summary>The login of the call being run (calls run one at a time), for suser_sname().</summary>
        public string Login;

        public void Load(string root)
        {
            _conn = new SqliteConnection("Data Source=:memory:");
            _conn.Open();
            // getdate() and newid() return text here: local time written by FormatDate, and an
            // upper-case GUID string. SQL Server returns datetime and uniqueidentifier values.
            _conn.CreateFunction("getdate", () => FormatDate(DateTime.Now));
            _conn.CreateFunction("newid", () => Guid.NewGuid().ToString().ToUpperInvariant());
            _conn.CreateFunction("len", (string s) => s == null ? (long?)null : s.TrimEnd().Length);
            _conn.CreateFunction<string, object>("raiserror", s => throw new SqlError(s));
            // raiserror is a function here, and every call throws whatever the severity. SQL
            // Server's RAISERROR statement with severity 10 or lower only sends a message, and the
            // batch goes on.
            _conn.CreateFunction<string, long, long, object>("raiserror", (s, severity, state) => throw new SqlError(s + "\u0001" + severity + "," + state));
            _conn.CreateFunction("suser_sname", () => Login);
            foreach (var file in Directory.GetFiles(Path.Combine(root, "data"), "*.sql").OrderBy(f => f, StringComparer.Ordinal))
            {
                try { Run(File.ReadAllText(file), new List<Param>()); }
                catch (Exception ex) { throw new Exception(Path.GetFileName(file) + ": " + ex.Message, ex); }
            }
            foreach (var file in Directory.GetFiles(Path.Combine(root, "procs"), "*.sql"))
            {
                string name = ProcName(Path.GetFileNameWithoutExtension(file)), text = File.ReadAllText(file);
                _procs[name] = text;
                // procs/fn<name>.sql is also scalar function fn<name>(a, b, ...): @arg1, @arg2... are its arguments, the
                // first value of its first result set is its value.
                if (name.StartsWith("fn", StringComparison.OrdinalIgnoreCase))
                    _conn.CreateFunction(name, (object[] args) => Run(text, args.Select((v, i) => new Param { Name = "@arg" + (i + 1), Value = v }).ToList())
                        .Where(r => r.Columns != null).Select(r => r.Rows.Count > 0 ? r.Rows[0][0] : null).FirstOrDefault());
            }
        }

        /// <summary>"[dbo].[x]", "dbo.x", "LDB.dbo.x" and "x" all name procedure x.</summary>
        public static string ProcName(string name)
        {
            var parts = name.Split('.');
            return parts[parts.Length - 1].Trim().Trim('[', ']', '"');
        }

        public bool HasProc(string name) { return _procs.ContainsKey(ProcName(name)); }

        public List<StatementResult> ExecProc(string name, IList<Param> ps, Session s)
        {
            return Atomic(s, () => Run(Temp(Proc(name), s), ps, s));
        }

        string Proc(string name)
        {
            string text;
            if (!_procs.TryGetValue(ProcName(name), out text))
                throw new SqlError("Could not find stored procedure '" + ProcName(name) + "'.", 2812);
            return text;
        }

        public List<StatementResult> ExecText(string sql, IList<Param> ps, Session s)
        {
            return Atomic(s, () =>
            {
                var results = new List<StatementResult>();
                // SqlBulkCopy asks for the collations of the target table's columns: colid, name, tds_collation_100, collation_name.
                sql = Regex.Replace(sql, @"\bEXEC(?:UTE)?\s+(?:\w*\.\.)?sp_tablecollations_100\s+N?'([^']*)'", m =>
                {
                    string table = ProcName(m.Groups[1].Value);
                    return "; SELECT cid + 1 AS \"colid:int\", name, NULL AS \"tds_collation_100:varbinary\", NULL AS \"collation_name:nvarchar\" FROM pragma_table_info('"
                        + (table.StartsWith("#") ? s.Id + table : table).Replace("'", "''") + "')";
                }, RegexOptions.IgnoreCase);
                foreach (var piece in SplitExec(sql, ps))
                {
                    if (piece.Proc == null)
                    {
                        results.AddRange(Run(Temp(Translate(Regex.Replace(piece.Text, "@@TRANCOUNT", s.TranCount.ToString(), RegexOptions.IgnoreCase)), s), ps, s));
                        continue;
                    }
                    // "EXEC @status = name @a = @p0, @b = @x OUTPUT": the procedure's return status and outputs go to the caller's variables.
                    var outs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    if (piece.Status != null)
                        outs[piece.Status] = 0L;
                    foreach (var r in Run(Temp(Proc(piece.Proc), s), piece.Args, s))
                    {
                        if (!IsOutputs(r)) { results.Add(r); continue; }
                        for (int i = 0; r.Rows.Count > 0 && i < r.Columns.Count; i++)
                        {
                            string to;
                            if (r.Columns[i].Name.Equals("@RETURN_VALUE", StringComparison.OrdinalIgnoreCase) && piece.Status != null)
                                outs[piece.Status] = r.Rows[0][i];
                            else if (piece.Outputs.TryGetValue(r.Columns[i].Name, out to))
                                outs[to] = r.Rows[0][i];
                        }
                    }
                    if (outs.Count > 0)
                        results.Add(new StatementResult { Columns = outs.Keys.Select(k => new Column { Name = k }).ToList(), Rows = { outs.Values.ToArray() } });
                }
                return results;
            });
        }

        /// <summary>A result set whose columns are all named "@..." carries output parameters and the return status.</summary>
        public static bool IsOutputs(StatementResult r)
        {
            return r.Columns != null && r.Columns.All(c => c.Name.StartsWith("@"));
        }

        /// <summary>SqlBulkCopy's rows into a table (one call: all rows or none).</summary>
        public long BulkInsert(string table, List<Column> columns, List<object[]> rows, Session s)
        {
            string sql = Temp(Translate("INSERT INTO " + table + " (" + string.Join(", ", columns.Select(c => "[" + c.Name + "]")) + ") VALUES ("
                + string.Join(", ", columns.Select((c, i) => "@b" + i)) + ")"), s);
            Atomic(s, () =>
            {
                foreach (var row in rows)
                    Run(sql, row.Select((v, i) => new Param { Name = "@b" + i, Value = v }).ToList(), s);
                return null;
            });
            return rows.Count;
        }

        /// <summary>A client's #temp tables are SQLite temp tables named "<client id>#name"; they go when it leaves or is reset.</summary>
        public void DropTemp(Session s)
        {
            lock (_lock)
            {
                foreach (var r in Run("SELECT type, name FROM temp.sqlite_master WHERE type IN ('table', 'view') AND name LIKE '" + s.Id + "#%'", new List<Param>(), null))
                    foreach (var row in r.Rows)
                        Run("DROP " + row[0] + " IF EXISTS temp.\"" + row[1] + "\"", new List<Param>(), null);
            }
        }

        static string Temp(string sql, Session s)
        {
            var parts = Regex.Split(sql, @"('(?:[^']|'')*'|--[^\r\n]*|/\*.*?\*/)", RegexOptions.Singleline);
            for (int i = 0; i < parts.Length; i += 2)
            {
                // ##name is a global temp table: one for every connection, kept for the server's life.
                parts[i] = Regex.Replace(parts[i], @"(?<![\w""\]#])(?:""(##?\w+)""|\[(##?\w+)\]|(##?\w+))", m =>
                {
                    string name = m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value;
                    return "temp.\"" + (name.StartsWith("##") ? "" : (s == null ? 0 : s.Id).ToString()) + name + "\"";
                });
                parts[i] = Regex.Replace(parts[i], "@@SPID", (s == null ? 0 : s.Id).ToString(), RegexOptions.IgnoreCase);
            }
            return string.Concat(parts);
        }

        /// <summary>Transactions from the client (TM requests) are savepoints on the one connection.</summary>
        public void Transaction(string verb, string name)
        {
            lock (_lock)
            {
                // Nested transactions differ from SQL Server. Rolling back a name here undoes only
                // the work since its savepoint, and errors such as an unknown name are ignored.
                // SQL Server's ROLLBACK undoes the whole outer transaction.
                try { Run(verb == "begin" ? "SAVEPOINT " + name : verb == "commit" ? "RELEASE " + name : "ROLLBACK TO " + name + "; RELEASE " + name, new List<Param>()); }
                catch (SqlError) { }
            }
        }

        List<StatementResult> Atomic(Session s, Func<List<StatementResult>> work)
        {
            // One lock runs every call in turn on the single SQLite connection, where SQL Server
            // runs sessions side by side.
            lock (_lock)
            {
                Login = s.Login;
                string sp = "call" + (++_savepoint);
                Run("SAVEPOINT " + sp, new List<Param>());
                try
                {
                    var r = work();
                    Run("RELEASE " + sp, new List<Param>());
                    return r;
                }
                catch
                {
                    // A failing call is undone back to its savepoint, and the rest of its batch is
                    // skipped. SQL Server with XACT_ABORT off keeps the work of earlier statements
                    // after most errors.
                    Run("ROLLBACK TO " + sp + "; RELEASE " + sp, new List<Param>());
                    throw;
                }
            }
        }

        List<StatementResult> Run(string sql, IList<Param> ps, Session s = null)
        {
            var results = new List<StatementResult>();
            var db = _conn.Handle;
            string rest = sql;
            while (!string.IsNullOrWhiteSpace(rest))
            {
                sqlite3_stmt stmt;
                string tail;
                if (raw.sqlite3_prepare_v2(db, rest, out stmt, out tail) != raw.SQLITE_OK)
                    throw Failure(db);
                rest = tail;
                if (stmt == null || stmt.IsInvalid)
                    continue;
                StatementResult one;
                using (stmt)
                    one = Step(db, stmt, ps);
                // A result set whose only column is "@@exec" is dynamic SQL (EXEC (@sql)): each row's text is run instead.
                if (one.Columns != null && one.Columns.Count == 1 && one.Columns[0].Name == "@@exec")
                    foreach (var row in one.Rows)
                        results.AddRange(Run(Temp(Translate((string)row[0]), s), ps, s));
                else
                    results.Add(one);
            }
            return results;
        }

        static StatementResult Step(sqlite3 db, sqlite3_stmt stmt, IList<Param> ps)
        {
            for (int i = 1; i <= raw.sqlite3_bind_parameter_count(stmt); i++)
            {
                string name = raw.sqlite3_bind_parameter_name(stmt, i).utf8_to_string();
                var p = name == null ? null : ps.FirstOrDefault(x => string.Equals(x.Name.TrimStart('@'), name.Substring(1), StringComparison.OrdinalIgnoreCase));
                // A parameter the client did not send binds as NULL; SQL Server rejects a variable
                // that is not declared.
                Bind(stmt, i, p == null ? null : p.Value);
            }
            int n = raw.sqlite3_column_count(stmt);
            var result = new StatementResult();
            var decl = new string[n];
            if (n > 0)
            {
                result.Columns = new List<Column>();
                for (int i = 0; i < n; i++)
                {
                    result.Columns.Add(new Column { Name = raw.sqlite3_column_name(stmt, i).utf8_to_string() });
                    decl[i] = raw.sqlite3_column_decltype(stmt, i).utf8_to_string();
                }
            }
            int rc;
            while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
            {
                var row = new object[n];
                for (int i = 0; i < n; i++)
                {
                    switch (raw.sqlite3_column_type(stmt, i))
                    {
                        case raw.SQLITE_INTEGER: row[i] = raw.sqlite3_column_int64(stmt, i); break;
                        case raw.SQLITE_FLOAT: row[i] = raw.sqlite3_column_double(stmt, i); break;
                        case raw.SQLITE_TEXT: row[i] = raw.sqlite3_column_text(stmt, i).utf8_to_string(); break;
                        case raw.SQLITE_BLOB: row[i] = raw.sqlite3_column_blob(stmt, i).ToArray(); break;
                    }
                }
                result.Rows.Add(row);
            }
            if (rc != raw.SQLITE_DONE)
                throw Failure(db);
            if (n == 0)
                result.Count = raw.sqlite3_changes(db);
            else
            {
                result.Count = result.Rows.Count;
                for (int i = 0; i < n; i++)
                    TypeColumn(result, i, decl[i]);
            }
            return result;
        }

        /// <summary>SQLite's error of the last call, naming a temp table as the client wrote it (#x, ##x).</summary>
        static SqlError Failure(sqlite3 db)
        {
            string message = Regex.Replace(raw.sqlite3_errmsg(db).utf8_to_string(), @"temp\.""?\d*(##?\w+)""?", "$1");
            var raised = Regex.Match(message, "^(.*)\u0001(\\d+),(\\d+)$", RegexOptions.Singleline);
            return raised.Success ? new SqlError(raised.Groups[1].Value) { Class = byte.Parse(raised.Groups[2].Value), State = byte.Parse(raised.Groups[3].Value) } : new SqlError(message);
        }

        static void Bind(sqlite3_stmt stmt, int i, object v)
        {
            switch (v)
            {
                case null: raw.sqlite3_bind_null(stmt, i); break;
                case long l: raw.sqlite3_bind_int64(stmt, i, l); break;
                case bool b: raw.sqlite3_bind_int64(stmt, i, b ? 1 : 0); break;
                case double d: raw.sqlite3_bind_double(stmt, i, d); break;
                // decimal is bound as double, so values beyond double precision lose digits,
                // unlike SQL Server's exact decimal.
                case decimal m: raw.sqlite3_bind_double(stmt, i, (double)m); break;
                case DateTime t: raw.sqlite3_bind_text(stmt, i, FormatDate(t)); break;
                case Guid g: raw.sqlite3_bind_text(stmt, i, g.ToString().ToUpperInvariant()); break;
                case byte[] bytes: raw.sqlite3_bind_blob(stmt, i, bytes); break;
                default: raw.sqlite3_bind_text(stmt, i, Convert.ToString(v, CultureInfo.InvariantCulture)); break;
            }
        }

        /// <summary>Dates are text: "yyyy-MM-dd" at midnight, else "yyyy-MM-dd HH:mm:ss[.fff]".</summary>
        public static string FormatDate(DateTime t)
        {
            if (t.TimeOfDay == TimeSpan.Zero)
                return t.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            return t.ToString(t.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        /// <summary>Chooses the SQL Server type of a column ("name:type" alias, declared type, or the values) and converts its values.</summary>
        static void TypeColumn(StatementResult r, int i, string decl)
        {
            var col = r.Columns[i];
            int colon = col.Name.LastIndexOf(':');
            if (colon > 0)
            {
                decl = col.Name.Substring(colon + 1);
                col.Name = col.Name.Substring(0, colon);
            }
            TdsType t = decl == null ? null : TdsType.FromName(decl, r.Rows.Select(x => x[i]));
            if (t == null)
            {
                // With no alias or declared type, the values choose the type. For example, all
                // longs within int range give int. A column that is all null, or mixed, becomes
                // nvarchar, where SQL Server takes the type from the schema.
                var vals = r.Rows.Select(x => x[i]).Where(v => v != null).ToList();
                if (vals.Count > 0 && vals.All(v => v is long))
                    t = TdsType.FromName(vals.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? "int" : "bigint", vals);
                else if (vals.Count > 0 && vals.All(v => v is long || v is double))
                    t = TdsType.FromName("float", vals);
                else if (vals.Count > 0 && vals.All(v => v is byte[]))
                    t = TdsType.FromName("varbinary", vals);
                else
                    t = TdsType.FromName("nvarchar", vals);
            }
            try
            {
                var converted = r.Rows.Select(x => t.Convert(x[i])).ToList();
                for (int k = 0; k < r.Rows.Count; k++)
                    r.Rows[k][i] = converted[k];
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                t = TdsType.FromName("nvarchar", r.Rows.Select(x => x[i]));
                foreach (var row in r.Rows)
                    row[i] = t.Convert(row[i]);
            }
            col.Type = t;
        }

        class Piece
        {
            public string Proc, Status, Text;     // Proc null: Text is plain SQL
            public List<Param> Args = new List<Param>();
            public Dictionary<string, string> Outputs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Splits a T-SQL batch into "EXEC [@status =] name @p = value|@var [OUTPUT], ..." calls and other text;
        /// @var takes the value of the batch's parameter of that name.
        /// </summary>
        IEnumerable<Piece> SplitExec(string sql, IList<Param> ps)
        {
            // A batch that is only a procedure name (and its arguments) runs it, as "EXEC name".
            var bare = Regex.Match(sql, @"^\s*([\w\.\[\]]+)(\s+@\w+\s*=[^;\r\n]*)?\s*;?\s*$");
            // A procedure call is found only when it stands alone on its own line, ending at the
            // line end or a semicolon; SQL Server also accepts EXEC spread over lines.
            var re = bare.Success && HasProc(bare.Groups[1].Value)
                ? new Regex(@"^()\s*([\w\.\[\]]+)([^;\r\n]*)\s*;?\s*$")
                : new Regex(@"^\s*EXEC(?:UTE)?\s+(?:(@\w+)\s*=\s*)?([\w\.\[\]]+)([^;\r\n]*)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            int at = 0;
            foreach (Match m in re.Matches(sql))
            {
                if (m.Index > at)
                    yield return new Piece { Text = sql.Substring(at, m.Index - at) };
                var call = new Piece { Proc = m.Groups[2].Value, Status = m.Groups[1].Length > 0 ? m.Groups[1].Value : null };
                // Only named arguments (@name = value) are read; positional arguments, which SQL
                // Server accepts, are dropped.
                foreach (Match a in Regex.Matches(m.Groups[3].Value, @"(@\w+)\s*=\s*(N?'(?:[^']|'')*'|@?[-\w\.]+)(\s+OUT(?:PUT)?\b)?", RegexOptions.IgnoreCase))
                {
                    string v = a.Groups[2].Value;
                    object value;
                    long l;
                    double d;
                    if (v.EndsWith("'"))
                        value = v.Substring(v.IndexOf('\'') + 1, v.Length - v.IndexOf('\'') - 2).Replace("''", "'");
                    else if (v.StartsWith("@"))
                    {
                        var p = ps.FirstOrDefault(x => x.Name.Equals(v, StringComparison.OrdinalIgnoreCase));
                        value = p == null ? null : p.Value;
                        if (a.Groups[3].Success)
                            call.Outputs[a.Groups[1].Value] = v;
                    }
                    else if (long.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                        value = l;
                    else if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        value = d;
                    else
                        value = v.Equals("NULL", StringComparison.OrdinalIgnoreCase) ? null : v;
                    call.Args.Add(new Param { Name = a.Groups[1].Value, Value = value });
                }
                // sys.sp_MSdroptemptable @tname = '#x' drops the client's temp table #x if it has one.
                if (ProcName(call.Proc).Equals("sp_MSdroptemptable", StringComparison.OrdinalIgnoreCase))
                    yield return new Piece { Text = "DROP TABLE IF EXISTS " + call.Args.Select(x => x.Value as string).FirstOrDefault() };
                else
                    yield return call;
                at = m.Index + m.Length;
            }
            if (at < sql.Length)
                yield return new Piece { Text = sql.Substring(at) };
        }

        /// <summary>The small T-SQL differences the project's own SQL text uses, made SQLite.</summary>
        public static string Translate(string sql)
        {
            var ic = RegexOptions.IgnoreCase | RegexOptions.Singleline;
            sql = Regex.Replace(sql, @"IF\s+OBJECT_ID\s*\(\s*N?'tempdb\.\.(##?\w+)'\s*\)\s+IS\s+NOT\s+NULL\s+DROP\s+TABLE\s+#\w+", "DROP TABLE IF EXISTS $1;", ic);
            sql = Regex.Replace(sql, @"\bSET\s+FMTONLY\s+ON\s+(.*?);?\s*SET\s+FMTONLY\s+OFF\b", "$1 LIMIT 0;", ic);
            // String literals are kept apart so that nothing inside them is changed.
            var parts = Regex.Split(sql, @"(N?'(?:[^']|'')*')");
            for (int i = 0; i < parts.Length; i++)
            {
                if (i % 2 == 1)
                {
                    if (parts[i].StartsWith("N"))
                        parts[i] = parts[i].Substring(1);
                    continue;
                }
                string s = parts[i];
                s = Regex.Replace(s, @"\bWITH\s*\(\s*NOLOCK\s*\)|\(\s*NOLOCK\s*\)", "", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"(\[?\w+\]?\.)?\[?dbo\]?\.", "", RegexOptions.IgnoreCase);
                // SET options and isolation-level statements are removed, so SQLite runs as though
                // they were never sent.
                s = Regex.Replace(s, @"^\s*SET\s+(TRANSACTION\s+ISOLATION\s+LEVEL\s+\w+(\s+\w+)?|(?!@)\w+\s+(ON|OFF))\s*;?", "", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                s = Regex.Replace(s, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
                // Both become SQLite's last inserted rowid on the one shared connection, which
                // keeps the last insert of any earlier call. SCOPE_IDENTITY in SQL Server gives
                // NULL when its own scope inserted nothing.
                s = Regex.Replace(s, @"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY", "last_insert_rowid()", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"\(\s*max\s*\)|\bCOLLATE\s+DATABASE_DEFAULT\b", "", RegexOptions.IgnoreCase);
                // T-SQL reads "= 4AND" as "= 4 AND".
                s = Regex.Replace(s, @"(?<![\w.])(\d+)(AND|OR)\b", "$1 $2", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"\bINSERT\s+(?!INTO\b|OR\b)(?=[#\[\w])", "INSERT INTO ", RegexOptions.IgnoreCase);
                // SELECT ... INTO #x FROM ... makes the temp table from the query.
                s = Regex.Replace(s, @"\bSELECT\b((?:(?!\bSELECT\b)[^;])*?)\bINTO\s+(##?\w+)\s+FROM\b", "CREATE TABLE $2 AS SELECT$1 FROM", ic);
                parts[i] = s;
            }
            sql = string.Concat(parts);
            // SELECT [DISTINCT] TOP n ... becomes ... LIMIT n at the end of that statement or subquery.
            Match top;
            while ((top = Regex.Match(sql, @"\bSELECT(\s+DISTINCT)?\s+TOP\s*\(?\s*(\d+)\s*\)?\s", RegexOptions.IgnoreCase)).Success)
            {
                int end = top.Index + top.Length, depth = 0;
                for (; end < sql.Length && sql[end] != ';' && !(sql[end] == ')' && --depth < 0); end++)
                    if (sql[end] == '(') depth++;
                string tail = sql.Substring(top.Index + top.Length, end - top.Index - top.Length).TrimEnd();
                sql = sql.Substring(0, top.Index) + "SELECT" + top.Groups[1].Value + " " + tail + " LIMIT " + top.Groups[2].Value + sql.Substring(end);
            }
            return sql;
        }
    }
}
