using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Forms;
using ModularWinApp.Core.Interfaces;
using SyraRix.Reports.AGNTProject.Utils;

namespace SyraRix.Reports.AGNTProject
{
    /// <summary>
    /// Start of the module: the host finds it through MEF and shows its control in a tab.
    /// </summary>
    [Export(typeof(IStartupClass)), ExportMetadata("ModuleName", "AGNTProject.dll")]
    public class AgntProjectUI : IStartupClass
    {
        private AgntProjectControl _reportControl;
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
        /// Returns 0 when the control was created, 1 when the user has no access to the tool.
        /// </summary>
        public int ShowUI(int reportId, string reportCaption)
        {
            if (!AccessToApp.CanView)
            {
                AgntProjectControl.Message("Нет доступа к инструменту");
                return 1;
            }
            _reportCaption = reportCaption;
            _reportControl = new AgntProjectControl();
            _reportControl.LoadPeriods();
            return 0;
        }

        public void CloseUI()
        {
            if (_reportControl != null)
                _reportControl.Dispose();
            _reportControl = null;
        }

        public bool AllowClose()
        {
            return true;
        }
    }
}
