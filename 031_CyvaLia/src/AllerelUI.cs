/*
 * Host entry point for POC mapping progress. The NonShared policy gives every import its own
 * instance, so the control and caption are not shared between opened reports. ShowUI builds the
 * control and returns ReportInit's result. An exception while building or filling shows its
 * message and returns 1.
 */
namespace CyvaLia
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows.Forms;

    using Ixvonex.Reports.Common;

    /// <summary>
    /// The host finds this class through this MEF export and its module name metadata.
    /// </summary>
    [Export(typeof(ModularWinApp.Core.Interfaces.IStartupClass))]
    [ExportMetadata("ModuleName", "POCMappingProgress.dll")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AllerelUI : ModularWinApp.Core.Interfaces.IStartupClass
    {
        private AllerelUIControl _reportControl;

        private String _reportCaption;

        public Control ReportControl
        {
            get { return _reportControl; }
        }

        public String ReportCaption
        {
            get { return _reportCaption; }
        }

        public string GetVersion()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public int ShowUI(int reportId, String reportCaption)
        {
            try
            {
                // reportId is not passed on; the control does not take it.
                _reportControl = new AllerelUIControl();
                _reportCaption = reportCaption;
                // ReportInit's 0 tells the host the report is ready.
                return _reportControl.ReportInit();
            }
            catch (Exception ex)
            {
                ErrorManager.ShowErrorBox(ex.Message);
            }
            return 1;
        }

        public void CloseUI()
        {
        }

        public Boolean AllowClose()
        {
            return true;
        }
    }
}
