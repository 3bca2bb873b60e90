/*
 * Starts the M1M2 report module for the host. ShowUI shows the settings form modally. Only when
 * the user accepts it does ShowUI register the form with AllerelUIControl.AddForm, build the
 * report control, keep the caption and return 0. A cancel returns 1, and so does any exception,
 * whose message is shown in an error box. CloseUI offers to save only when a control exists and it
 * reports unsaved data.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using EVDATRA.Reports.M1M2;
using EVDATRA.Reports.M1M2.Properties;
using Ixvonex.Reports.Common;
using ModularWinApp.Core.Interfaces;

namespace CyvaLia
{
    /// <summary>
    /// Start of the module: the settings form first, then the report control with the accepted settings.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "EVDATRA M1M2.dll")]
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
            try
            {
                var settingsForm = new SettingsForm(reportId);
                if (settingsForm.ShowDialog() == DialogResult.OK)
                {
                    // AddForm is called before the control's constructor, so the accepted form is
                    // already registered when the control is built.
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
            // The conditions short-circuit in order. The question is asked only when there is
            // unsaved data, and saving runs only after Yes. The "saved" message appears only when
            // SaveUnsavedData returns true, so a No or a failed save closes without any message.
            if (_reportControl != null && _reportControl.HasUnsavedData() &&
                XtraMessageBox.Show(Resources.SaveData, Resources.DataNotSaved, MessageBoxButtons.YesNo) == DialogResult.Yes &&
                _reportControl.SaveUnsavedData())
            {
                XtraMessageBox.Show(Resources.DataSaved);
            }
        }

        public bool AllowClose()
        {
            return true;
        }
    }
}
