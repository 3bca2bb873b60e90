namespace CyvaLia
{
    using System;
    using System.ComponentModel.Composition;
    using System.Reflection;
    using System.Windows.Forms;
    using Ixvonex.Reports.Common;
    using ModularWinApp.Core.Interfaces;
    using SyraRix.EVDATRA.KaTradeM1M2Daily;

    /// <summary>
    /// Starts the report: the settings dialog, then the report control.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "KaTradeM1M2Daily.dll")]
    public class AllerelUI : IStartupClass
    {
        /// <summary>
        /// The report control.
        /// </summary>
        private AllerelUIControl reportControl;

        /// <summary>
        /// The report caption.
        /// </summary>
        private string reportCaption;

        /// <summary>
        /// Gets the report control.
        /// </summary>
        public Control ReportControl
        {
            get { return this.reportControl; }
        }

        /// <summary>
        /// Gets the report caption.
        /// </summary>
        public string ReportCaption
        {
            get { return this.reportCaption; }
        }

        /// <summary>
        /// Gets the module version.
        /// </summary>
        /// <returns>The version.</returns>
        public string GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Shows the settings dialog and, when it is accepted, builds the report control.
        /// </summary>
        /// <param name="reportId">Report identifier.</param>
        /// <param name="reportCaption">Report caption.</param>
        /// <returns>0 when the report is shown, otherwise 1.</returns>
        public int ShowUI(int reportId, string reportCaption)
        {
            try
            {
                var settingsForm = new SettingsForm();
                if (settingsForm.ShowDialog() == DialogResult.OK)
                {
                    AllerelUIControl.AddForm(settingsForm);
                    this.reportControl = new AllerelUIControl(reportId);
                    this.reportCaption = reportCaption;
                    return 0;
                }
            }
            catch (Exception e)
            {
                ErrorManager.ShowErrorBox(e.Message);
            }

            return 1;
        }

        /// <summary>
        /// Closes the report; it holds no unsaved data.
        /// </summary>
        public void CloseUI()
        {
        }

        /// <summary>
        /// The report may always be closed.
        /// </summary>
        /// <returns>Always true.</returns>
        public bool AllowClose()
        {
            return true;
        }
    }
}
