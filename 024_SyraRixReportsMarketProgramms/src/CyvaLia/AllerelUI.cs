/*
 * Entry point that the host finds through a MEF export. ShowUI stores the caption and creates the
 * activity control for a report id, and the host then reads ReportControl and ReportCaption.
 */
using System.ComponentModel.Composition;
using System.Windows.Forms;
using ModularWinApp.Core.Interfaces;

namespace CyvaLia
{
    /// <summary>
    /// Module start: the host finds it through this MEF export and shows the activity list.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "MarketProgramms.dll")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AllerelUI : IStartupClass
    {
        private AllerelUIControl _control;
        private string _caption;

        /// <summary>
        /// Null until ShowUI has run.
        /// </summary>
        public Control ReportControl { get { return _control; } }

        public string ReportCaption { get { return _caption; } }

        public int ShowUI(int reportId, string reportCaption)
        {
            _caption = reportCaption;
            _control = new AllerelUIControl(reportId);
            // Always answers 0, and closing is always allowed.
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
            return typeof(AllerelUI).Assembly.GetName().Version.ToString();
        }
    }
}
