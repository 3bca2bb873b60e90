/*
 * Entry point the host uses to open route management. ShowUI builds the view and its controller
 * and links them both ways. It then prepares the database objects, loads the data, fills the view
 * and exposes the view as ReportControl. Any exception is shown in a message box and reported to
 * the host as result 1.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Forms;
using ModularWinApp.Core.Interfaces;
using SyraRix.Reports.RouteManagement.Controller;
using SyraRix.Reports.RouteManagement.Properties;

namespace CyvaLia
{
    /// <summary>
    /// Module start: creates the route management screen with its controller and loads the
    /// current routes.
    /// </summary>
    [Export(typeof(IStartupClass))]
    [ExportMetadata("ModuleName", "SyraRix.Reports.RouteManagement.dll")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AllerelUI : IStartupClass
    {
        /// <summary>
        /// Report id of route management, as the host opened it; it marks the module's log lines.
        /// </summary>
        public static int _rpRMT;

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
                // Because the field is static, it holds the report id of the most recent ShowUI
                // call across all instances.
                _rpRMT = reportId;
                var view = new AllerelUIControl();
                var controller = new RouteManagementController(view);
                view.SetController(controller);
                controller.InitDBObjects();
                controller.LoadData();
                view.RefreshData();

                // These are set only after loading succeeds, so ReportControl stays null when
                // ShowUI returns 1.
                _reportControl = view;
                _reportCaption = reportCaption;
                return 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.StrMsgBoxTitleRouteManagement, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return 1;
        }

        public void CloseUI()
        {
        }

        /// <summary>
        /// Always true, so the host closes the tab without asking.
        /// </summary>
        public bool AllowClose()
        {
            return true;
        }
    }
}
