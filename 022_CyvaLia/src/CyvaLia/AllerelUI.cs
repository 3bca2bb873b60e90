/*
 * Entry point exported for the module host. ShowUI shows the M3 settings dialog and, on OK,
 * creates the report control and keeps the caption for the host. CloseUI offers to save unsaved
 * data before the control goes away, and AllowClose never blocks closing.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.M3FSMReport;
using ModularWinApp.Core.Interfaces;

namespace CyvaLia
{
    /// <summary>
    /// Start of the report: shows the settings form, then the report control built on it.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "M3FSMReport.dll")]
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

        /// <returns>0 if report UI has been shown otherwise 1.</returns>
        public int ShowUI(int reportId, string reportCaption)
        {
            // Any exception while showing the dialog or building the control is displayed and
            // reported as 1, the same result as a cancelled dialog.
            try
            {
                M3FSMSettingsForm settingsForm = new M3FSMSettingsForm();
                if (settingsForm.ShowDialog() == DialogResult.OK)
                {
                    // The accepted form is registered with AllerelUIControl before the control is
                    // created.
                    AllerelUIControl.AddForm(settingsForm);
                    _reportControl = new AllerelUIControl(reportId);
                    _reportCaption = reportCaption;
                    // 0 tells the host that the report UI is ready.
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
            // Depends on ShowUI having returned 0, because it uses the control created there.
            if (_reportControl.HasUnsavedData())
            {
                if (XtraMessageBox.Show(Ixvonex.Reports.Resource.SaveData, Ixvonex.Reports.Resource.DataNotSaved, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The saved message appears only when saving reports success; answering No
                    // closes without saving.
                    if (_reportControl.SaveUnsavedData())
                    {
                        XtraMessageBox.Show(Ixvonex.Reports.Resource.DataSaved);
                    }
                }
            }
        }

        public bool AllowClose()
        {
            // Closing is always allowed; unsaved data is handled in CloseUI instead.
            return true;
        }
    }
}
