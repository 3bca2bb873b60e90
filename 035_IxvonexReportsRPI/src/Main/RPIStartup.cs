/*
 * Exposes the module to a MEF host as an IStartupClass: ShowUI builds a fresh RPIMainControl that
 * fills its container and fixes the caption, ReportControl and ReportCaption hand both to the
 * host, and CloseUI disposes the control. ReportControl is null before ShowUI and after CloseUI.
 */
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Forms;
using Ixvonex.Reports.RPI.Localization;
using ModularWinApp.Core.Interfaces;

namespace Ixvonex.Reports.RPI.Main
{
    /// <summary>
    /// Start of the RPI module: the host finds it through MEF and shows its main control in a tab
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "Ixvonex.Reports.RPI.dll")]
    public class RPIStartup : IStartupClass
    {
        private RPIMainControl _control;
        private string _caption;

        public Control ReportControl
        {
            get { return _control; }
        }

        public string ReportCaption
        {
            get { return _caption; }
        }

        public int ShowUI(int reportId, string reportCaption)
        {
            // A null or empty caption from the host falls back to the localized
            // Resource.RPIReport.
            _caption = string.IsNullOrEmpty(reportCaption) ? Resource.RPIReport : reportCaption;
            _control = new RPIMainControl();
            _control.Dock = DockStyle.Fill;
            return 0;
        }

        public void CloseUI()
        {
            // The null check lets CloseUI run before ShowUI, or twice, without error.
            if (_control != null)
            {
                _control.Dispose();
                _control = null;
            }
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
