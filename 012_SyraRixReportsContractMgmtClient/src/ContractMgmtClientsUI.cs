/*
 * ShowUI does the work: it keeps the caption and builds a new BaseReportUserControl for the report
 * id, and ReportControl and ReportCaption hand those out, so both are null until ShowUI runs. With
 * the NonShared policy each import gets its own instance, and closing needs no cleanup and is
 * never refused.
 */
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Ixvonex.Reports.BaseReportControl;
using ModularWinApp.Core.Interfaces;

namespace SyraRix.Reports.ContractMgmtClients
{
    /// <summary>
    /// Module start: the host finds it through this MEF export; it shows the report control with the
    /// client list as its first page.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "ContractMgmtClients.dll")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ContractMgmtClientsUI : IStartupClass
    {
        private BaseReportUserControl control;
        private string caption;

        public Control ReportControl { get { return control; } }

        public string ReportCaption { get { return caption; } }

        public int ShowUI(int reportId, string reportCaption)
        {
            caption = reportCaption;
            control = new BaseReportUserControl(reportId);
            var list = new ClientListTab(control);
            control.TabControl.TabPages.Add(list);
            // The list loads once it is the control's first page; ShowUI returns 0 in every case.
            list.LoadData();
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
            return typeof(ContractMgmtClientsUI).Assembly.GetName().Version.ToString();
        }
    }
}
