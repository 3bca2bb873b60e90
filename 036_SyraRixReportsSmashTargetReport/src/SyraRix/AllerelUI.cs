using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Forms;
using ModularWinApp.Core.Interfaces;

namespace SyraRix.Reports.SmashTargetReport
{
    /// <summary>
    /// Starts the SMASH target report: its settings form, then the report for the chosen periods and territories.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "SmashTargetReport.dll")]
    public class AllerelUI : IStartupClass
    {
        private SmashReportControl _reportControl;
        private string _reportCaption;

        public Control ReportControl
        {
            get { return _reportControl; }
        }

        public string ReportCaption
        {
            get { return _reportCaption; }
        }

        /// <returns>0 when the report is shown, 1 when the settings form was closed without a choice.</returns>
        public int ShowUI(int reportId, string reportCaption)
        {
            using (var settings = new SettingsForm())
            {
                if (settings.ShowDialog() != DialogResult.OK)
                    return 1;
                _reportControl = new SmashReportControl(settings.PeriodStart, settings.PeriodEnd, settings.SelectedIds);
                _reportCaption = reportCaption;
                return 0;
            }
        }

        public void CloseUI()
        {
        }

        public bool AllowClose()
        {
            return true;
        }

        public string GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
