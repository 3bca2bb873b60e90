using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Forms;
using Ixvonex.Reports.Common;
using ModularWinApp.Core.Interfaces;

namespace CyvaLia
{
    /// <summary>
    /// Start of the report: the report control asks for its settings and loads its sheets.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "IPTRA.dll")]
    public class AllerelUI : IStartupClass
    {
        private AllerelUIControl _reportControl;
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

        /// <returns>0 if report UI has been shown otherwise 1.</returns>
        public int ShowUI(int reportId, string reportCaption)
        {
            try
            {
                var control = new AllerelUIControl(reportId);
                if (control.ReportInit() == 0)
                {
                    _reportControl = control;
                    _reportCaption = reportCaption;
                    return 0;
                }
            }
            catch (Exception e)
            {
                ErrorManager.ShowErrorBox(e.Message);
            }
            return 1;
        }

        public void CloseUI()
        {
        }

        public bool AllowClose()
        {
            return true;
        }
    }
}
