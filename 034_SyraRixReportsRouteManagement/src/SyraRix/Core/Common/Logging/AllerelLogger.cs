using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using BLToolkit.Data;

namespace SyraRix.Core.Common.Logging
{
    public enum LayerType
    {
        UI,
        DAL
    }

    /// <summary>
    /// DEF - a reading query, INS - a query that writes.
    /// </summary>
    public enum SQLQueryType
    {
        DEF,
        INS
    }

    /// <summary>
    /// The moment an operation began, for the time it took.
    /// </summary>
    public class TimeParameter
    {
        public DateTime Start { get; set; }
    }

    /// <summary>
    /// Trace log of the report module: what was called, with which values, how long it took and
    /// the error, written to System.Diagnostics.Trace.
    /// </summary>
    public static class AllerelLogger
    {
        public static TimeParameter InitTimeParameter()
        {
            return new TimeParameter { Start = DateTime.Now };
        }

        /// <summary>
        /// Logs the command set on db before it runs. Returns the cached result of the command, or
        /// null when there is none and the command has to run; no results are cached here. Never
        /// throws.
        /// </summary>
        public static object DoSafeDbTraceLoge(int reportId, TimeParameter timeParam, DbManager db, SQLQueryType queryType = SQLQueryType.DEF)
        {
            try
            {
                var text = new StringBuilder(db.Command.CommandText);
                foreach (IDataParameter p in db.Command.Parameters)
                {
                    text.AppendFormat(CultureInfo.InvariantCulture, " {0}={1}", p.ParameterName, p.Value);
                }
                Write(reportId, queryType.ToString(), text.ToString(), LayerType.DAL, timeParam, null);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("RMT log failed: " + ex.Message);
            }
            return null;
        }

        public static void DoReportTraceLog(int reportId, string methodName, string details, LayerType layer, TimeParameter timeParam, string errorMessage)
        {
            Write(reportId, methodName, details, layer, timeParam, errorMessage);
        }

        private static void Write(int reportId, string methodName, string details, LayerType layer, TimeParameter timeParam, string errorMessage)
        {
            string elapsed = timeParam == null ? string.Empty : " " + (DateTime.Now - timeParam.Start).TotalMilliseconds.ToString("0", CultureInfo.InvariantCulture) + " ms";
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:yyyy-MM-dd HH:mm:ss}] report {1} {2} {3}: {4}{5}{6}",
                DateTime.Now, reportId, layer, methodName, details, elapsed, errorMessage == null ? string.Empty : " ERROR: " + errorMessage));
        }
    }
}
