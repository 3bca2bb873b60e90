using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Forms;
using ModularWinApp.Core.Interfaces;

namespace SyraRix.Reports.EveryVisitInventory
{
    /// <summary>
    /// Start of the module: the host finds it through MEF and shows its control in a tab.
    /// </summary>
    [Export(typeof(IStartupClass)), ExportMetadata("ModuleName", "EveryVisitInventory.dll")]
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

        public int ShowUI(int reportId, string reportCaption)
        {
            _reportCaption = reportCaption;
            _reportControl = new AllerelUIControl();
            return _reportControl.ReportInit();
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
