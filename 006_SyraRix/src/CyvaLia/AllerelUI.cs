/*
 * Plugs the report into a host that imports IStartupClass through MEF. ShowUI opens the settings
 * dialog and, on OK, passes the form to AllerelUIControl.AddForm and then builds the control, so
 * ReportControl and ReportCaption are set only after a successful start. AllowClose then guards
 * unsaved data when the host closes the report.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Ixvonex.Reports.Common;
using ModularWinApp.Core.Interfaces;
using SyraRix.Reports.M3KaTrade;

namespace CyvaLia
{
    /// <summary>
    /// Запуск отчета: диалог настроек, затем элемент отчета.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "M3KaTrade.dll")]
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

        /// <summary>
        /// Returns 0 when the report started; 1 covers both a cancelled dialog and an exception,
        /// whose message is shown first.
        /// </summary>
        public int ShowUI(int reportId, string reportCaption)
        {
            try
            {
                var settingsForm = new M3KaTradeSettingsForm();
                if (settingsForm.ShowDialog() == DialogResult.OK)
                {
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
            return 1;
        }

        public void CloseUI()
        {
        }

        /// <summary>
        /// Unsaved plans: Yes saves and closes, No closes without saving, Cancel keeps the report open.
        /// </summary>
        public bool AllowClose()
        {
            // With no control, or nothing unsaved, closing is allowed at once.
            if (_reportControl != null && _reportControl.HasUnsavedData())
            {
                DialogResult result = XtraMessageBox.Show(Resource.SaveData, Resource.DataNotSaved, MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                // The saved message appears only when SaveUnsavedData returns true; on Yes the
                // report closes either way.
                if (result == DialogResult.Yes && _reportControl.SaveUnsavedData())
                {
                    XtraMessageBox.Show(Resource.DataSaved);
                }
            }
            return true;
        }
    }
}
