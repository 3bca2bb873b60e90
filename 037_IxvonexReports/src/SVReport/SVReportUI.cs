using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.Localization;
using Ixvonex.Reports.SVReport.UserControls;
using Ixvonex.Reports.UserControls;
using ModularWinApp.Core.Interfaces;

namespace Ixvonex.Reports.SVReport
{
    /// <summary>
    /// Start of the SV reports: the settings dialog, then one tab per chosen report under the report
    /// toolbar (settings, refresh, export, print, close).
    /// </summary>
    [Export(typeof(IStartupClass)), ExportMetadata("ModuleName", "Ixvonex.Reports.dll")]
    public class SVReportUI : IStartupClass
    {
        private BaseReportUserControl _reportControl;
        private SVReportSettingsForm _settingsForm;
        private string _reportCaption;

        public Control ReportControl
        {
            get { return _reportControl; }
        }

        public string ReportCaption
        {
            get { return _reportCaption; }
        }

        public string GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Returns 0 when the reports are shown, 1 when the settings dialog was cancelled.
        /// </summary>
        public int ShowUI(int reportId, string reportCaption)
        {
            _reportCaption = reportCaption;
            _settingsForm = new SVReportSettingsForm(reportId);
            if (_settingsForm.ShowDialog() != DialogResult.OK)
            {
                return 1;
            }
            _reportControl = new BaseReportUserControl(reportId) { Dock = DockStyle.Fill };
            _reportControl.RefreshClick += (sender, page) => PopulateReport(page as ReportTabPage);
            _reportControl.SettingsFormClick += (sender, page) =>
            {
                if (_settingsForm.ShowDialog() == DialogResult.OK)
                {
                    ShowReports();
                }
            };
            ShowReports();
            return 0;
        }

        /// <summary>
        /// Builds the chosen reports anew, each in its own tab, for the chosen period and merchandisers.
        /// </summary>
        private void ShowReports()
        {
            _reportControl.TabControl.TabPages.Clear();
            foreach (ReportType type in _settingsForm.Reports)
            {
                ReportBase report = type == ReportType.ActiveOutletsTop10 ? (ReportBase)new ActiveOutletsTOP10Report() : new GridReport(type);
                report.ReportStartDate = _settingsForm.StartDate;
                report.ReportEndDate = _settingsForm.EndDate;
                report.SupervisorCollection = _settingsForm.Supervisors;
                report.MerchandiserCollection = _settingsForm.Merchandisers;
                var page = new ReportTabPage(report, LocalizationProvider.GetText(type == ReportType.ActiveOutletsTop10 ? "ActiveOutlets_TOP10" : type.ToString()));
                _reportControl.TabControl.TabPages.Add(page);
                PopulateReport(page);
            }
        }

        /// <summary>
        /// A report that fails to load says why and stays empty; the other tabs still load.
        /// </summary>
        private static void PopulateReport(ReportTabPage page)
        {
            if (page == null)
            {
                return;
            }
            try
            {
                page.Report.PopulateReport();
            }
            catch (SystemException ex)
            {
                ErrorManager.ShowErrorBox(ex.Message);
            }
        }

        public void CloseUI()
        {
            if (_reportControl != null)
            {
                _reportControl.Dispose();
            }
            _reportControl = null;
        }

        public bool AllowClose()
        {
            return true;
        }
    }
}
