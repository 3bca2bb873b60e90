/*
 * Module entry point that shows a settings dialog and, only if the user confirms it, creates the
 * report control and keeps the caption. ShowUI returns 0 when that succeeds. It returns 1 on
 * cancel, or after an exception's message has been shown. ReportControl and ReportCaption stay
 * null until a ShowUI call succeeds.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Composition;

using ModularWinApp.Core.Interfaces;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.BaseReportControl;

using CyvaLia.RPTCAnalysis;
using DevExpress.XtraEditors;

namespace CyvaLia
{
    /// <summary>
    /// MEF exports the class as IStartupClass, with ModuleName metadata, so a composition container
    /// can find it.
    /// </summary>
    [Export(typeof(ModularWinApp.Core.Interfaces.IStartupClass))]
    [ExportMetadata("ModuleName", "RPTCAnalysis.dll")]
    public class AllerelUI : IStartupClass
    {
        AllerelUIControl _reportControl;
        private string _reportCaption;

        #region IStartupClass Members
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
            // Reports the version of the assembly holding this code.
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public int ShowUI(int isSkined, string reportCaption)
        {
            try
            {
                // The dialog is stored on a static member of AllerelUIControl before that control
                // is constructed.
                AllerelUIControl.SettingsForm = new CyvaLia.RPTCAnalysis.SettingsForm();
                if(AllerelUIControl.SettingsForm.ShowDialog() == DialogResult.OK)
                {
                    _reportControl = new AllerelUIControl();
                    _reportCaption = reportCaption;
                    return 0;
                }
            }
            catch (Exception ex)
            {
                ErrorManager.ShowErrorBox(ex.Message);
            }
            // Reached on cancel or after an error; earlier control and caption values are left as
            // they were.
            return 1;
        }

        public void CloseUI()
        { }

        public bool AllowClose()
        {
            return true;
        }

        #endregion
    }
}
