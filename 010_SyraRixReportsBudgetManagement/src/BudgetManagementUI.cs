/*
 * Exported through MEF as the IStartupClass for BudgetManagement.dll. ShowUI keeps the caption and
 * creates the budget control with it; the control uses that caption as the title of its warning
 * boxes. The host then reads ReportControl and ReportCaption. ShowUI returns 0 on success; on any
 * exception it shows an error box and returns 1.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using ModularWinApp.Core.Interfaces;

namespace SyraRix.Reports.BudgetManagement
{
    /// <summary>
    /// Start of the budget management module: the budget screen in the host's tab.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "BudgetManagement.dll")]
    public class BudgetManagementUI : IStartupClass
    {
        private BudgetManagementControl _reportControl;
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
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public int ShowUI(int reportId, string reportCaption)
        {
            try
            {
                _reportCaption = reportCaption;
                // The control's constructor already reads its lists and access level from
                // DataProvider, so a failure there lands in the catch below.
                _reportControl = new BudgetManagementControl { Caption = reportCaption };
                return 0;
            }
            catch (Exception ex)
            {
                Ixvonex.Reports.Common.ErrorManager.ShowErrorBox(ex.Message);
            }

            return 1;
        }

        public void CloseUI() { }

        public bool AllowClose() { return true; }
    }
}
