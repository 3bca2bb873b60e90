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
            _conn.CreateFunction("getdate", () => FormatDate(DateTime.Now));
            _conn.CreateFunction("newid", () => Guid.NewGuid().ToString().ToUpperInvariant());
            _conn.CreateFunction("len", (string s) => s == null ? (long?)null : s.TrimEnd().Length);
            _conn.CreateFunction<string, object>("raiserror", s => throw new SqlError(s));
            _conn.CreateFunction("suser_sname", () => Login);
            foreach (var file in Directory.GetFiles(Path.Combine(root, "data"), "*.sql").OrderBy(f => f, StringComparer.Ordinal))
            {
                try { Run(File.ReadAllText(file), new List<Param>()); }
                catch (Exception ex) { throw new Exception(Path.GetFileName(file) + ": " + ex.Message, ex); }
            }
            foreach (var file in Directory.GetFiles(Path.Combine(root, "procs"), "*.sql"))
                _procs[ProcName(Path.GetFileNameWithoutExtension(file))] = File.ReadAllText(file);
        }

        /// <summary>"[dbo].[x]", "dbo.x", "LDB.dbo.x" and "x" all name procedure x.</summary>
        public static string ProcName(string name)
        {
            var parts = name.Split('.');
            return parts[parts.Length - 1].Trim().Trim('[', ']', '"');
        }

        public bool HasProc(string name) { return _procs.ContainsKey(ProcName(name)); }

        public List<StatementResult> ExecProc(string name, IList<Param> ps, string login)
        {
            string text;
            if (!_procs.TryGetValue(ProcName(name), out text))
                throw new SqlError("Could not find stored procedure '" + ProcName(name) + "'.", 2812);
            return Atomic(login, () => Run(text, ps));
        }

        public List<StatementResult> ExecText(string sql, IList<Param> ps, string login)
        {
            return Atomic(login, () =>
            {
                var results = new List<StatementResult>();
                foreach (var piece in SplitExec(sql))
                {
                    if (piece.Item1 != null)
                    {
                        string text;
                        if (!_procs.TryGetValue(ProcName(piece.Item1), out text))
                            throw new SqlError("Could not find stored procedure '" + ProcName(piece.Item1) + "'.", 2812);
                        results.AddRange(Run(text, piece.Item2));
                    }
                    else
                        results.AddRange(Run(Translate(piece.Item3), ps));
                }
                return results;
            });
        }

        /// <summary>Transactions from the client (TM requests) are savepoints on the one connection.</summary>
        public void Transaction(string verb, string name)
        {
            lock (_lock)
            {
                try { Run(verb == "begin" ? "SAVEPOINT " + name : verb == "commit" ? "RELEASE " + name : "ROLLBACK TO " + name + "; RELEASE " + name, new List<Param>()); }
                catch (SqlError) { }
            }
        }

        List<StatementResult> Atomic(string login, Func<List<StatementResult>> work)
        {
            lock (_lock)
            {
                Login = login;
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
                    Run("ROLLBACK TO " + sp + "; RELEASE " + sp, new List<Param>());
                    throw;
                }
            }
        }

        List<StatementResult> Run(string sql, IList<Param> ps)
        {
            var results = new List<StatementResult>();
            var db = _conn.Handle;
            string rest = sql;
            while (!string.IsNullOrWhiteSpace(rest))
            {
                sqlite3_stmt stmt;
                string tail;
                if (raw.sqlite3_prepare_v2(db, rest, out stmt, out tail) != raw.SQLITE_OK)
                    throw new SqlError(raw.sqlite3_errmsg(db).utf8_to_string());
                rest = tail;
                if (stmt == null || stmt.IsInvalid)
                    continue;
                using (stmt)
                    results.Add(Step(db, stmt, ps));
            }
            return results;
        }

        static StatementResult Step(sqlite3 db, sqlite3_stmt stmt, IList<Param> ps)
        {
            for (int i = 1; i <= raw.sqlite3_bind_parameter_count(stmt); i++)
            {
                string name = raw.sqlite3_bind_parameter_name(stmt, i).utf8_to_string();
                var p = name == null ? null : ps.FirstOrDefault(x => string.Equals(x.Name.TrimStart('@'), name.Substring(1), StringComparison.OrdinalIgnoreCase));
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
                throw new SqlError(raw.sqlite3_errmsg(db).utf8_to_string());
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

        static void Bind(sqlite3_stmt stmt, int i, object v)
        {
            switch (v)
            {
                case null: raw.sqlite3_bind_null(stmt, i); break;
                case long l: raw.sqlite3_bind_int64(stmt, i, l); break;
                case bool b: raw.sqlite3_bind_int64(stmt, i, b ? 1 : 0); break;
                case double d: raw.sqlite3_bind_double(stmt, i, d); break;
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

        /// <summary>
        /// Splits a T-SQL batch into "EXEC name @p = value, ..." calls (Item1, Item2) and other text (Item3).
        /// </summary>
        static IEnumerable<Tuple<string, List<Param>, string>> SplitExec(string sql)
        {
            var re = new Regex(@"^\s*EXEC(?:UTE)?\s+([\w\.\[\]]+)([^;\r\n]*)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            int at = 0;
            foreach (Match m in re.Matches(sql))
            {
                if (m.Index > at)
                    yield return Tuple.Create((string)null, (List<Param>)null, sql.Substring(at, m.Index - at));
                var args = new List<Param>();
                foreach (Match a in Regex.Matches(m.Groups[2].Value, @"(@\w+)\s*=\s*(N?'(?:[^']|'')*'|[-\w\.]+)"))
                {
                    string v = a.Groups[2].Value;
                    object value;
                    long l;
                    double d;
                    if (v.EndsWith("'"))
                        value = v.Substring(v.IndexOf('\'') + 1, v.Length - v.IndexOf('\'') - 2).Replace("''", "'");
                    else if (long.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                        value = l;
                    else if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        value = d;
                    else
                        value = v.Equals("NULL", StringComparison.OrdinalIgnoreCase) ? null : v;
                    args.Add(new Param { Name = a.Groups[1].Value, Value = value });
                }
                yield return Tuple.Create(m.Groups[1].Value, args, (string)null);
                at = m.Index + m.Length;
            }
            if (at < sql.Length)
                yield return Tuple.Create((string)null, (List<Param>)null, sql.Substring(at));
        }

        /// <summary>The small T-SQL differences the project's own SQL text uses, made SQLite.</summary>
        public static string Translate(string sql)
        {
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
                s = Regex.Replace(s, @"^\s*SET\s+(TRANSACTION\s+ISOLATION\s+LEVEL\s+\w+(\s+\w+)?|(?!@)\w+\s+(ON|OFF))\s*;?", "", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                s = Regex.Replace(s, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY", "last_insert_rowid()", RegexOptions.IgnoreCase);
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
