/*
 * Entry point the modular host discovers through MEF: ShowUI reads the user's access level, warns
 * and refuses when it is None, and otherwise builds the report screen that the host then takes
 * from ReportControl along with the caption. NonShared creation gives every import its own
 * instance.
 */
namespace SyraRix.Reports.PTRWprices
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows.Forms;
    using DataAccess;
    using Utils;

    /// <summary>
    /// Module start: the host finds it through this MEF export; the report opens only for users
    /// that dbo.spPTRWGetAcces lets in.
    /// </summary>
    [Export(typeof(ModularWinApp.Core.Interfaces.IStartupClass))]
    [ExportMetadata("ModuleName", "SyraRix.Reports.PTRWprices.dll")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AllerelUI : ModularWinApp.Core.Interfaces.IStartupClass
    {
        /// <summary>
        /// Null until ShowUI succeeds, and still null after a refused start.
        /// </summary>
        private PTRWpricesControl _reportControl;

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
                // ReadWrite enables the screen's editing buttons; any other level except None
                // opens it read-only.
                var level = (AccessLevel)DataProvider.GetUserAccesLevel();
                if (level == AccessLevel.None)
                {
                    MessageBox.Show("Нет доступа к ценам PTR/PTW.", reportCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return 1;
                }

                _reportControl = new PTRWpricesControl(level);
                _reportCaption = reportCaption;
                return 0;
            }
            catch (Exception ex)
            {
                // Any error while reading the level or building the screen is shown, then falls
                // through to the refusal code 1.
                MessageBox.Show(ex.Message, reportCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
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
