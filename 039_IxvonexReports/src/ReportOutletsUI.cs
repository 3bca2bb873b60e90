using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Forms;
using Ixvonex.Reports.BaseReportControl;
using ModularWinApp.Core.Interfaces;

namespace Ixvonex.Reports
{
    /// <summary>
    /// Start of the outlets report: the settings dialog, then the report control with the outlets tab
    /// loaded for those settings; the toolbar's settings button asks again and reloads the tab.
    /// </summary>
    [Export(typeof(IStartupClass)), ExportMetadata("ModuleName", "Ixvonex.Reports.Outlets.dll")]
    public class ReportOutletsUI : IStartupClass
    {
        private BaseReportUserControl _reportControl;
        private ReportOutletsSettingsForm _settingsForm;
        private ReportOutlets _reportOutlets;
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
        /// Returns 0 when the report is shown, 1 when the settings dialog was cancelled.
        /// </summary>
        public int ShowUI(int reportId, string reportCaption)
        {
            _reportCaption = reportCaption;
            _settingsForm = new ReportOutletsSettingsForm();
            if (_settingsForm.ShowDialog() != DialogResult.OK)
            {
                return 1;
            }
            _reportControl = new BaseReportUserControl(reportId) { Dock = DockStyle.Fill };
            _reportOutlets = new ReportOutlets(_reportControl);
            _reportControl.SettingsFormClick += (sender, page) =>
            {
                if (_settingsForm.ShowDialog() == DialogResult.OK)
                {
                    _reportOutlets.UpdateSheet(new List<SheetParamCollection> { _settingsForm.SheetParams });
                }
            };
            _reportOutlets.UpdateSheet(new List<SheetParamCollection> { _settingsForm.SheetParams });
            return 0;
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
