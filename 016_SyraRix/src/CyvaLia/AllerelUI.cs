using System;
using System.ComponentModel.Composition;
using ModularWinApp.Core.Interfaces;

namespace CyvaLia
{
    /// <summary>
    /// Start of the equipment inventory tool: the report control with its settings form in the host's tab.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "EquipmentInventoryTool.dll")]
    public class AllerelUI : IStartupClass
    {
        private AllerelUIControl _reportControl;
        private string _reportCaption;

        public System.Windows.Forms.Control ReportControl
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
                _reportControl = new AllerelUIControl(reportId);
                return _reportControl.ReportInit();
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
