/*
 * Exports one PDF per M1 and per M2 staff member for each M3 staff member (DSM) found for the
 * report date. ExportRun loads the DSM list. For each DSM it configures an M3KaTradeSettingsForm,
 * builds an AllerelUIControl for _reportId, and maps old staff ids to new ones through
 * FillOldToNewStaffIdDictionary. It then writes each file under a folder named from the new id and
 * the date. The setters must be called before ExportRun, and -1 for the DSM or supervisor id means
 * no filter; any exception ends the whole run and goes to the console through LogException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality;
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.ConfigXmlParser.Model;
using SyraRix.Reports.M3KaTrade.DataProvider;
using CyvaLia;

namespace SyraRix.Reports.M3KaTrade
{
    public class ReportExporter : IReportExporter
    {
        private string _exportPath;
        private TableType _reportType;
        private DateTime _reportDate;
        /// <summary>
        /// Default report id handed to AllerelUIControl; SetReportId replaces it before ExportRun
        /// if another report is wanted.
        /// </summary>
        private int _reportId = 165;
        /// <summary>
        /// -1 selects every M2 for each DSM; a value of 0 or more limits the M2 selection to that
        /// id.
        /// </summary>
        private int _supervisorId;
        private string _supervisorName;
        /// <summary>
        /// -1 loads every DSM. ExportRun also writes each DSM's id here while it loops, so after a
        /// run this keeps the last id, and a later run on the same instance exports only that DSM.
        /// </summary>
        private int _dsmId;
        private string _dsmName;
        private int _factType;

        public ReportExporter()
        {
            _reportType = TableType.DailyMerch;
            _reportDate = DateTime.Today;
            _supervisorId = -1;
            _supervisorName = string.Empty;
            _dsmId = -1;
            _factType = 0;
        }

        public string ExportPath
        {
            get { return GetExportPath(); }
            set { SetExportPath(value); }
        }

        public int GetReportId()
        {
            return _reportId;
        }

        public void SetReportId(int reportId)
        {
            _reportId = reportId;
        }

        public void SetExportType(ExportToType exportType)
        {
        }

        public void SetExportMode(ExportModeEnum exportMode)
        {
        }

        public string GetExportPath()
        {
            return _exportPath;
        }

        public void SetExportPath(string path)
        {
            _exportPath = path;
        }

        public DateTime GetReportDate(DateTime reportDate)
        {
            return _reportDate;
        }

        public void SetReportDate(DateTime date)
        {
            _reportDate = date;
        }

        public void SetDsmId(int dsmId)
        {
            _dsmId = dsmId;
        }

        public void SetSupervisorId(int svId)
        {
            _supervisorId = svId;
        }

        // Key = staff id, Value = staff name
        private readonly Dictionary<int, string> _dsms = new Dictionary<int, string>();

        // Key = staff id, Value = staff name
        private readonly Dictionary<int, string> _supervisors = new Dictionary<int, string>();

        // Key = old staff_id, Value = new staff_id
        private readonly Dictionary<int, int> _m1OldToNew = new Dictionary<int, int>();

        // Key = old staff_id, Value = new staff_id
        private readonly Dictionary<int, int> _m2OldToNew = new Dictionary<int, int>();

        public void ExportRun()
        {
            // Used only as the PDF file name, giving files named "M3 PriviNex.pdf".
            string reportName = "M3 PriviNex";
            try
            {
                M3KaTradeSettingsForm settingsForm = new M3KaTradeSettingsForm();
                settingsForm.SetReportType(_reportType);
                settingsForm.ReportDate = _reportDate;
                AllerelUIControl.AddForm(settingsForm);

                // Fills _dsms; if the query returns null, the dictionary keeps whatever an earlier
                // run left, which is empty on a new instance.
                GetDsmList();

                foreach (var dsm in _dsms)
                {
                    _dsmId = dsm.Key;
                    _dsmName = dsm.Value;

                    settingsForm.SetDsmId(_dsmId);

                    // A negative supervisor id selects every M2 for this DSM. Otherwise only ids
                    // under this DSM equal to _supervisorId are passed to SelectM2, so a
                    // supervisor outside this DSM gets none.
                    if (_supervisorId < 0)
                    {
                        // get all m2
                        settingsForm.SelectAllM2();
                    }
                    else
                    {
                        // get supervisors list
                        GetSupervisorsList(_dsmId);

                        foreach (var m2 in _supervisors)
                        {
                            settingsForm.SelectM2(m2.Key);
                        }
                    }
                    // get all m1
                    settingsForm.SelectAllM1();

                    LogMsgHeader("Executing report for DSM: " + _dsmName);

                    AllerelUIControl pluginControl = null;

                    try
                    {
                        // Adds the settings form again only when the static form list is empty, so
                        // the form is never registered twice.
                        if (AllerelUIControl.Forms.Count < 1)
                        {
                            AllerelUIControl.AddForm(settingsForm);
                        }

                        // A new control is built per DSM after the form state above is set; the
                        // finally block disposes it even when an export throws, before the outer
                        // catch ends the run.
                        pluginControl = new AllerelUIControl(_reportId);

                        // Must run after the selections above and before both export loops, which
                        // read the maps it fills.
                        FillOldToNewStaffIdDictionary(settingsForm.M1List, settingsForm.M2List);

                        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem m1 in settingsForm.M1List)
                        {
                            int oldTradeId = ConvertEx.ToInt(m1.Value);

                            // converting old staff_id to new
                            int tradeId = oldTradeId;

                            // Ids with no row from GetNewStaffId keep their old value for the
                            // folder name.
                            if (_m1OldToNew.ContainsKey(oldTradeId))
                            {
                                tradeId = _m1OldToNew[oldTradeId];
                            }

                            // String concatenation, not addition: new id 905 gives folder "60905",
                            // and an unmapped old id 17 gives "6017".
                            string facestr = "60" + tradeId;

                            // Builds <face>\yyyyMM\dd below _exportPath: a six-digit year-month
                            // folder, then a two-digit day folder.
                            string exportSubPath = $"{facestr}\\{_reportDate.ToString("yyyyMM")}\\{_reportDate.ToString("dd")}";

                            string newPath = _exportPath + "\\" + exportSubPath;

                            if (!Directory.Exists(newPath))
                            {
                                Directory.CreateDirectory(newPath);
                            }

                            string fileName = "\\" + reportName + ".pdf";
                            newPath += fileName;

                            LogMsgHeader($"Exporting report to PDF for Merch: {m1.Description} ({oldTradeId})");
                            // The folder uses the new id, but the report itself is run for the old
                            // id.
                            pluginControl.ExportReportWithMode(newPath,
                                ExportToType.Pdf,
                                ExportModeEnum.ModeMerch,
                                oldTradeId);
                        }

                        // Same steps as the M1 loop with the "50" prefix and supervisor mode,
                        // walking every item of settingsForm.M2List.
                        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem m2 in settingsForm.M2List)
                        {
                            int oldStaffId = ConvertEx.ToInt(m2.Value);

                            // converting old staff_id to new
                            int tradeId = oldStaffId;

                            if (_m2OldToNew.ContainsKey(oldStaffId))
                            {
                                tradeId = _m2OldToNew[oldStaffId];
                            }

                            string facestr = "50" + tradeId;

                            string exportSubPath = $"{facestr}\\{_reportDate.ToString("yyyyMM")}\\{_reportDate.ToString("dd")}";
                            string newPath = _exportPath + "\\" + exportSubPath;

                            if (!Directory.Exists(newPath))
                            {
                                Directory.CreateDirectory(newPath);
                            }

                            string fileName = "\\" + reportName + ".pdf";
                            newPath += fileName;

                            LogMsgHeader($"Exporting report to PDF for Supervisor: {m2.Description} ({oldStaffId})");
                            pluginControl.ExportReportWithMode(newPath,
                                ExportToType.Pdf,
                                ExportModeEnum.ModeSupervisor,
                                oldStaffId);
                        }

                    }
                    finally
                    {
                        pluginControl?.Dispose();
                    }
                }

            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// For each list, joins the item values into a comma-terminated id string (values 3 and 8
        /// give "3,8,", an empty list gives ""). It asks GetNewStaffId for rows mapping OldStaffId
        /// to StaffId and rebuilds the matching map. Both columns are unboxed with (int), so they
        /// must hold Int32; DBNull or another numeric type throws InvalidCastException. When an old
        /// id appears in several rows, the first row wins.
        /// </summary>
        private void FillOldToNewStaffIdDictionary(DevExpress.XtraEditors.Controls.CheckedListBoxItemCollection m1List, DevExpress.XtraEditors.Controls.CheckedListBoxItemCollection m2List)
        {
            string ids = string.Empty;

            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem m1 in m1List)
            {
                ids = ids + ConvertEx.ToLongInt(m1.Value) + ",";
            }

            DataTable dt = DataAccessProvider.GetNewStaffId("M1", ids);
            // Cleared only after the query returns, so the map holds just the ids of the current
            // DSM's lists.
            _m1OldToNew.Clear();

            foreach (DataRow row in dt.Rows)
            {
                var oldStaffId = (int)row["OldStaffId"];
                var newStaffId = (int)row["StaffId"];

                if (!_m1OldToNew.ContainsKey(oldStaffId))
                {
                    _m1OldToNew.Add(oldStaffId, newStaffId);
                }
            }

            ids = string.Empty;
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem m2 in m2List)
            {
                ids = ids + ConvertEx.ToLongInt(m2.Value) + ",";
            }

            dt = DataAccessProvider.GetNewStaffId("M2", ids);
            _m2OldToNew.Clear();

            foreach (DataRow row in dt.Rows)
            {
                var oldStaffId = (int)row["OldStaffId"];
                var newStaffId = (int)row["StaffId"];

                if (!_m2OldToNew.ContainsKey(oldStaffId))
                {
                    _m2OldToNew.Add(oldStaffId, newStaffId);
                }
            }
        }

        public static void LogMessage(string msg)
        {
            Console.WriteLine(msg);
        }

        public static void LogMsgHeader(string msg)
        {
            // Prefixes the local time as "yyyy-MM-dd HH:mm:ss" followed by a space.
            LogMessage(string.Format("{0} " + msg, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        }

        /// <summary>
        /// Writes type, message, source and stack trace, then calls itself on InnerException, so
        /// nested exceptions print outermost first.
        /// </summary>
        public static void LogException(Exception exception)
        {
            LogMsgHeader("\t" + exception.GetType().FullName);
            LogMessage("  Data: " + exception.Data);
            LogMessage("  Message: " + exception.Message);
            LogMessage("  Source: " + exception.Source);
            LogMessage("  StackTrace: " + exception.StackTrace);
            LogMessage("\n");
            if (exception.InnerException != null)
            {
                LogMessage("Inner exception:");
                LogException(exception.InnerException);
            }
        }

        /// <summary>
        /// Loads M3 staff for the report date with 0 as the parent id and keeps all rows, or only
        /// the one matching _dsmId. Staff_ID must be Int32 and unique: a repeated id makes
        /// Dictionary.Add throw ArgumentException, which ExportRun's catch logs before the run
        /// stops.
        /// </summary>
        private void GetDsmList()
        {
            DataTable dsms = DataAccessProvider.GetPersonnel("M3", 0, _reportDate);

            if (dsms == null)
                return;

            _dsms.Clear();

            foreach (DataRow row in dsms.Rows)
            {
                var curStaffId = (int)row["Staff_ID"];
                if (_dsmId < 0)
                {
                    _dsms.Add(curStaffId, row["Staff_Name"].ToString());
                }
                else if (_dsmId == curStaffId)
                {
                    _dsms.Add(curStaffId, row["Staff_Name"].ToString());
                }
            }
        }

        /// <summary>
        /// Applies the same filtering as GetDsmList to M2 staff under dsmId, keyed on
        /// _supervisorId. ExportRun calls it only when that id is 0 or more, so it yields at most
        /// one entry.
        /// </summary>
        private void GetSupervisorsList(int dsmId)
        {
            DataTable supervisors = DataAccessProvider.GetPersonnel("M2", dsmId, _reportDate);

            if (supervisors == null)
                return;

            _supervisors.Clear();

            foreach (DataRow row in supervisors.Rows)
            {
                var curStaffId = (int)row["Staff_ID"];
                if (_supervisorId < 0)
                {
                    _supervisors.Add(curStaffId, row["Staff_Name"].ToString());
                }
                else if (_supervisorId == curStaffId)
                {
                    _supervisors.Add(curStaffId, row["Staff_Name"].ToString());
                }
            }
        }
    }
}
