/*
 * Exported through MEF as an IStartupClass tagged with a module name, so a host can discover it
 * and ask it for a report view. ShowUI opens a settings dialog. Only when that dialog is accepted
 * does ShowUI build the AllerelUIControl and remember the caption, which the ReportControl and
 * ReportCaption properties then expose. CloseUI works on that control, so it needs a prior
 * successful ShowUI.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using DevExpress.XtraEditors;
using Ixvonex.Reports.Common;
using ModularWinApp.Core.Interfaces;
using System.ComponentModel.Composition;

namespace CyvaLia
{
    /// <summary>
    /// Represents reporting UI functionality. Implements IStartupClass interface.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "allerelM1M2OnTrade.dll")]
    public class AllerelUI : IStartupClass
    {
        /// <summary>
        /// This stays null until ShowUI returns 0. CloseUI dereferences it without a check.
        /// </summary>
        private AllerelUIControl _reportControl = null;
        private string _reportCaption = null;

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
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
       
        /// <summary>
        /// Shows report UI.
        /// </summary>
        /// <returns>0 if report UI has been shown otherwise 1.</returns>
        public int ShowUI(int reportId, string reportCaption)
        {
            try
            {
                Ixvonex.Reports.allerelM1M2OnTrade.allerelM1M2OnTradeSettingsForm settingsForm = new Ixvonex.Reports.allerelM1M2OnTrade.allerelM1M2OnTradeSettingsForm();
                // If accepted set filter settings for the report.
                if (settingsForm.ShowDialog() == DialogResult.OK)
                {
                    // The accepted settings form goes to a static method on AllerelUIControl, not
                    // to the control's constructor.
                    AllerelUIControl.AddForm(settingsForm);
                    _reportControl = new AllerelUIControl(reportId);
                    _reportCaption = reportCaption;
                    return 0;
                }
            }
            catch (Exception e)
            {
                ErrorManager.ShowErrorBox(e.Message);
            }
            // This line is reached when the dialog is cancelled, and also after any exception has
            // been shown in the error box.
            return 1;
        }

        public void CloseUI()
        {
            if (_reportControl.HasUnsavedData())
            {
                if (XtraMessageBox.Show(
                    Ixvonex.Reports.allerelM1M2OnTrade.Properties.Resources.SaveData, 
                    Ixvonex.Reports.allerelM1M2OnTrade.Properties.Resources.DataNotSaved, 
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The confirmation appears only when SaveUnsavedData returns true. Answering
                    // No discards nothing here but saves nothing either.
                    if (_reportControl.SaveUnsavedData())
                    {
                        XtraMessageBox.Show(Ixvonex.Reports.allerelM1M2OnTrade.Properties.Resources.DataSaved);
                    }
                }
            }
        }

        public bool AllowClose()
        {
            // Closing is never vetoed, so the save prompt in CloseUI cannot stop the view from
            // closing.
            return true;
        }

    }

    /// <summary>
    /// Represents view closing event.
    /// </summary>
    public delegate void CloseUIdelegate();

}
