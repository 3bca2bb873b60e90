/*
 * Hosts a report control that creates one activity-list tab, fills it once at construction, and
 * keeps export buttons in step with the tab page the user selects. The constructor sets the export
 * types, turns off its own export button, creates the tab, subscribes to page changes and then
 * loads the sheet. On a page change, the list tab's export button is turned off, while a details
 * tab enables export only when its inner selected page shows goals or addresses.
 */
using System.Windows.Forms;
using Ixvonex.Reports.DataAccess;
using System.ComponentModel;
using SyraRix.Reports.MarketProgramms.Tabs;
using SyraRix.Reports.MarketProgramms.UserControls;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.ConfigXmlParser.Model;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using DevExpress.XtraBars;

namespace CyvaLia
{
	/// <summary>
	/// Main control of the project
	/// </summary>
	[ToolboxItem(false)]
	public class AllerelUIControl : Ixvonex.Reports.BaseReportControl.BaseReportUserControl
	{
        /// <summary>
        /// Built in the constructor with this control as its owner; its TabId identifies which
        /// sheet UpdateAllSheets loads.
        /// </summary>
        private ActivityListTab tabClientList;

		#region Constructors
		public AllerelUIControl(int reportId) 
            : base(reportId)
		{
			InitializeComponent();

			SetExportType(ExportToType.Pdf, false);
			SetExportType(ExportToType.Excel, false);
			
			// The control's own export button starts off; per-tab export buttons are then managed
			// by the page-change handler.
			this.btnExportTo.Enabled = false;

            // Must exist before UpdateAllSheets runs, since that method reads its TabId and calls
            // UpdateSheet on it.
            tabClientList = new ActivityListTab(this);
            TabControl.ClosePageButtonShowMode = ClosePageButtonShowMode.InActiveTabPageHeader;
            TabControl.SelectedPageChanged += new TabPageChangedEventHandler(TabControl_SelectedPageChanged);

			// Runs last, after the tab and the page-change handler are in place.
			UpdateAllSheets();
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Updates the activity list sheet.
		/// </summary>
		private void UpdateAllSheets()
		{
            SheetParamCollection paramsColl = new SheetParamCollection();
            // The parameters name the target tab and ask for simple table data.
            paramsColl.TabId = tabClientList.TabId;
            paramsColl.TableDataType = TableType.Simple;
            
			tabClientList.UpdateSheet(paramsColl);
		}
		#endregion

        /// <summary>
        /// Select page event handler.
        /// If selected page is ActivityList page then disables its export button.
        /// If selected page is ActivityDetailsControl page then updates internal export button.
        /// </summary>
        void TabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // Pages of any other type leave every export button unchanged.
            if (e.Page is ActivityListTab)
            {
                ActivityListTab ActivityList = (e.Page as ActivityListTab);
                if (ActivityList.Bruc != null)
                {
                    ActivityList.Bruc.btnExportTo.Enabled = false;
                }
            }
            else if (e.Page is ActivityDetailsTab)
            {
                ActivityDetailsTab ActivityDetailsTab = (e.Page as ActivityDetailsTab);
                if (ActivityDetailsTab.UserControl != null)
                {
                    ActivityDetailsControl ActivityDetailsControl = (ActivityDetailsTab.UserControl as ActivityDetailsControl);
                    if (ActivityDetailsControl.tabControl.SelectedTabPage != null)
                    {
                        CommonBaseTab CommonBaseTab = (ActivityDetailsControl.tabControl.SelectedTabPage as CommonBaseTab);
                        if (CommonBaseTab.Bruc != null)
                        {
                            // Only the goals and addresses pages support export; the return skips
                            // the disabling step below.
                            if (CommonBaseTab.UserControl is ActivityDetailsGoals || CommonBaseTab.UserControl is ActivityDetailsAddresses)
                            {
                                CommonBaseTab.Bruc.btnExportTo.Enabled = true;
                                return;
                            }
                        }
                        // Reached for every other inner page, so a previously enabled export
                        // button is turned off again.
                        if (CommonBaseTab.Bruc != null)
                        {
                            CommonBaseTab.Bruc.btnExportTo.Enabled = false;
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit dispose, not when disposing
            // is false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
