/*
 * Exports the every-visit inventory report to an Excel workbook for a chosen set of ids. Callers
 * set the ids and export folder through the setters, then call ExportRun, which builds a report
 * control, selects exactly those ids on its settings form, prepares the report and hands off to
 * ExportData. ExportData clears earlier outputs from the folder, copies the template workbook
 * there under a date-stamped name and passes that path to the data provider.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality;
using DateTime = System.DateTime;
using SyraRix.Reports.EveryVisitInventory.DataAccess;
using Ixvonex.Reports.DataAccess;

namespace SyraRix.Reports.EveryVisitInventory
{
    public class ReportExporter : IReportExporterExtFor188 
    {
        ExportToType _expType;
        DateTime _reportDate;
        private string _exportPath;
        AllerelUIControl lRpt;
        private int _reportId = 188;
        /// <summary>
        /// Filled by SetRMsIds, which appends, so repeated calls accumulate ids, duplicates
        /// included, and they persist across runs.
        /// </summary>
        private List<int> _rmIdList;
        public ReportExporter()
            : base()
        {
            _rmIdList = new List<int>();
            _reportDate = DateTime.Today;
        }

        public void SetRMsIds(List<int> ids)
        {
            _rmIdList.AddRange(ids);
        }

        public void ExportRun()
        {
            lRpt = new AllerelUIControl();
            // The connection string is assigned before the settings form loads its data sources on
            // the following lines.
            HostConfiguration.DBSqlConnection = DataAccessLayer.ConnectionString.ToString();

            SettingsForm frm = lRpt.GetSettingsForm();
            frm.LoadDataSources(true);
            // Clearing every check first means only the ids in _rmIdList end up selected.
            frm.UncheckAll();
            frm.CheckSelectedIds(_rmIdList);
            frm.GetSettings();
            lRpt.PrepareReportForExport();
            // The export path must be set beforehand, since ExportData lists files in that folder
            // and a null path makes Directory.GetFiles throw.
            ExportData(_exportPath);
            // If an earlier step throws, this Dispose is skipped.
            lRpt.Dispose();
        }

        public void SetExportType(ExportToType exportType)
        {
            _expType = exportType;
        }
        public void SetExportMode(ExportModeEnum exportMode)
        {

        }

        public int GetReportId()
        {
            return _reportId;
        }
        public void SetReportId(int reportId)
        {
            _reportId = reportId;
        }
        public string GetExportPath()
        {
            return _exportPath;
        }
        public void SetExportPath(string exportPath)
        {
            _exportPath = exportPath;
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
        }
        public void SetSupervisorId(int svId)
        {
        }
        private void ExportData(string path)
        {
            string appPath = System.AppDomain.CurrentDomain.BaseDirectory;
            string reportSavePath = path;

            // Old outputs are removed because File.Move below throws if the dated target already
            // exists, as on a second run the same day.
            string[] fl = Directory.GetFiles(reportSavePath, "EveryVisitInventory_*", SearchOption.TopDirectoryOnly);

            foreach (string fileName in fl)
            {
                File.Delete(fileName);
            }

            // File.Copy without overwrite throws if Template_188.xlsx is still in the folder, so
            // leftover templates are deleted first.
            fl = Directory.GetFiles(reportSavePath, "Template_*", SearchOption.TopDirectoryOnly);

            foreach (string fileName in fl)
            {
                File.Delete(fileName);
            }

            if (File.Exists(Path.Combine(appPath, "Template_188" + ".xlsx")))
            {
                File.Copy(Path.Combine(appPath, "Template_188" + ".xlsx"), Path.Combine(reportSavePath, "Template_188" + ".xlsx"));
            }

            if (File.Exists(Path.Combine(reportSavePath, "Template_188.xlsx")))
            {
                // Separators in the culture's short date become underscores, so "dd.MM.yyyy" gives
                // EveryVisitInventory_dd_MM_yyyy.xlsx, and a '/' never reaches the file name as a
                // path separator.
                string dstDate = DateTime.Today.ToShortDateString();
                dstDate = dstDate.Replace(".", "_");
                dstDate = dstDate.Replace("/", "_");
                var outputFilePath = Path.Combine(reportSavePath, string.Format("EveryVisitInventory_{0}.xlsx", dstDate));
                File.Move(Path.Combine(reportSavePath, "Template_188" + ".xlsx"), outputFilePath);
                reportSavePath = outputFilePath;
            }

            // When no template was found, reportSavePath is still the folder rather than a file
            // path.
            DataProvider.ExportToFie(reportSavePath);
        }
    }
}
