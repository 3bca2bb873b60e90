/*
 * Host entry point for the realization report. ShowUI always creates a new RealizationControl,
 * keeps the caption and returns 0 without using reportId. CloseUI does nothing and AllowClose
 * always allows closing.
 */
using System.Reflection;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using ModularWinApp.Core.Interfaces;
using CyvaLia.EVDATRAReportRealization;

namespace CyvaLia
{
    /// <summary>
    /// Starts the realization report: its control with the settings beside the report.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "EVDATRAReportRealization.dll")]
    public class AllerelUI : IStartupClass
    {
        private RealizationControl _reportControl;
        private string _reportCaption;

        public Control ReportControl
        {
            get { return _reportControl; }
        }

        public string ReportCaption
        {
            get { return _reportCaption; }
        }

        public int ShowUI(int reportId, string reportCaption)
        {
            // Each call replaces the stored control with a new one.
            _reportControl = new RealizationControl();
            _reportCaption = reportCaption;
            return 0;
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
