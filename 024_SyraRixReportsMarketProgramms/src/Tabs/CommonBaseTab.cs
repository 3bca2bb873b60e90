/*
 * Holds the tab behaviour shared by the activity list and activity details tabs. Each tab hosts
 * one content control, remembers the filter parameters it last loaded, and reacts to the shared
 * report control's refresh and menu-rendering events. UpdateSheet is the entry point for showing
 * data: it adds the tab to the tab control if needed, calls UpdateData, and selects the tab.
 * UpdateData skips reloading when the parameters equal the stored ones unless forced, and wraps
 * LoadData in the report control's temporary-data setup and teardown. LoadDetailsTab opens or
 * reuses details tabs, and CloseTab removes a tab and forces the list tab to reload.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraGrid.Menu;
using Ixvonex.Reports.BaseReportControl;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SyraRix.Reports.MarketProgramms.UserControls;
using DevExpress.XtraGrid.Columns;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.Data;
using Ixvonex.Reports.Common.WaitWindow;
using DevExpress.XtraTab;

namespace SyraRix.Reports.MarketProgramms.Tabs
{
    public class CommonBaseTab : DevExpress.XtraTab.XtraTabPage
    {
        #region Properties

        /// <summary>
        /// Shared report control that owns the tab strip and raises the refresh, export and menu
        /// events. Most methods below dereference it.
        /// </summary>
        public BaseReportUserControl Bruc { get; set; }

        /// <summary>
        /// Generated once per tab instance; LoadDetailsTab copies it into the new details tab's
        /// parameter collection.
        /// </summary>
        public Guid TabId { get { return tabId; } }

        public MarketProgramms.UserControls.CommonBaseControl UserControl { get; set; }

        /// <summary>
        /// Parameters of the last load. CompareSettings compares against them and refresh reuses
        /// them.
        /// </summary>
        protected SheetParamCollection SheetSettings { get; set; }
        #endregion

        #region Fields
        private Guid tabId = Guid.NewGuid();
        #endregion

        #region Constructors

        public CommonBaseTab() : base()
        {
        }

        #endregion

        #region Public Methods
        public virtual void LoadData() { }

        /// <summary>
        /// The list tab is reloaded with this tab's stored parameters and forced, so it reloads
        /// even when they equal its own. Only the first ActivityListTab found is updated. Because
        /// foreach casts every page, all pages must be CommonBaseTab.
        /// </summary>
        public void CloseTab()
        {
            if (Bruc != null)
            {
                Bruc.TabControl.TabPages.Remove(this);
                foreach (CommonBaseTab page in Bruc.TabControl.TabPages)
                {
                    if (page is ActivityListTab)
                    {
                        page.UpdateData(SheetSettings, true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Must run before the tab is used: it sets Bruc, the caption and the hosted control, and
        /// subscribes to refresh and menu rendering.
        /// </summary>
        public void Init(BaseReportUserControl bruc, CommonBaseControl userControl, string tabName)
        {
            if (!DesignMode)
            {
                Bruc = bruc;
                this.Text = tabName;
                // update current control
                LoadControl(userControl);
                // handlers
                if (Bruc != null)
                {
                    Bruc.RefreshClick += new BaseReportUserControl.MenuClickHandler(parent_RefreshClick);
                    // The menu event fires for every tab. Only when this tab is selected does it
                    // hide the parameters, export-all and print buttons and show the single export
                    // button.
                    Bruc.MenuButtonsRendering += delegate(Object x, BaseReportUserControl.MenuButtonsRenderingEventArgs args)
                    {
                        if (args.SelectedPage == this)
                        {
                            args.ShowParametersBtn = false;
                            args.ShowExportAllBtn = false;
                            args.ShowExportBtn = true;
                            args.ShowPrintAllBtn = false;
                            args.ShowPrintBtn = false;
                        }
                    };
                }
            }
        }

        /// <summary>
        ///     Opens tab with the detailed view for a certain activity. If tab already exists - makes it active. Tab name is
        ///     equal to a client name.
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="actionName"></param>
        /// <param name="activityId"></param>
        /// <param name="templateId"></param>
        public void LoadDetailsTab(string tabName, string actionName, int activityId, int templateId)
        {
            if (Bruc != null)
            {


                CommonBaseTab old_tab = null;
                // Only a call with a non-positive template id looks for an open tab with the same
                // activity. When a template id is given, a new tab is always created.
                if (templateId <= 0)
                    old_tab = GetTabByActivityId(activityId);                  // already exists
                if (old_tab == null)
                {
                    // With 10 pages open a new tab can still be added, giving 11. With 11 or more
                    // pages the warning is shown and no tab opens.
                    if (Bruc.TabControl.TabPages.Count > 10)
                    {
                        XtraMessageBox.Show(Resource.TabMaxCount,
                            Application.ProductName, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return;
                    }
                    var detailsTab = new ActivityDetailsTab(Bruc, tabName, actionName, activityId, templateId);
                    // The new tab's parameters carry its own TabId and the table type. UpdateSheet
                    // then adds, loads and selects the tab.
                    var param = new SheetParamCollection
                    {
                        TabId = detailsTab.TabId,
                        TableDataType = Ixvonex.Reports.ConfigXmlParser.Model.TableType.ActivitiesOfTypedActivity
                    };
                    detailsTab.UpdateSheet(param);                    
                }
                else
                {
                    // makes tab active
                    Bruc.TabControl.SelectedTabPage = old_tab;
                }
            }
        }

        /// <summary>
        ///     Updates data in the activity list or activity details tab
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="isForce">
        ///     If true - refreshes data anyway, else - doesn't update data when the settings are the same as the
        ///     already loaded ones
        /// </param>
        public void UpdateData(SheetParamCollection parameters, bool isForce)
        {
            // we don't want to show same data
            if (parameters == null || !(isForce || !CompareSettings(parameters)))
                return;
       
            // Execution reaches this point only when the parameters are non-null and either
            // isForce is set or they differ from SheetSettings. For example, a non-forced call
            // with the same name/value pairs returns above without reloading.
            if (this is ActivityDetailsTab)
            {
                if (isForce)
                {
                    var tab = this as ActivityDetailsTab;
                    if (tab != null)
                    {
                        // Only a forced update of a details tab calls the DataProvider
                        // recalculation for its activity, and it does so before reloading.
                        DataProvider.ReculculateOutletData(tab.Content.ActivityId);
                    }
                }

            }
            // The parameters are stored before loading, so refresh and CompareSettings use them
            // from now on.
            SheetSettings = parameters;
            
            // Temporary data is built from the parameters before LoadData and torn down after it,
            // so the content control loads while that data exists.
            Bruc.ConstructTemporaryData(parameters);
            LoadData();
            Bruc.DestructTemporaryData();
        }

        public void UpdateSheet(SheetParamCollection settings)
        {
            if (settings != null)   // for all activities
            {
                // The page is added only when absent, which prevents a duplicate page. UpdateData
                // is not forced here, so an already loaded tab with equal settings is only
                // selected.
                if (!Bruc.TabControl.TabPages.Contains(this))
                {
                    Bruc.TabControl.TabPages.Add(this);
                }

                UpdateData(settings, false);
                Bruc.TabControl.SelectedTabPage = this;
            }
            else
            {
                // Null settings remove the tab from the strip instead of loading it.
                if (Bruc.TabControl.TabPages.Contains(this))
                {
                    Bruc.TabControl.TabPages.Remove(this);
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        ///     Compares filters settings to determine if the data should be updated
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        private bool CompareSettings(SheetParamCollection settings)
        {
            // Missing stored settings or a different count counts as a change, so the first load
            // always happens.
            if (SheetSettings == null || SheetSettings.Count != settings.Count)
            {
                return false;
            }

            foreach (SheetParam param in settings)
            {
                // Each new parameter must exist among the stored ones with equal SqlParamName and
                // Value; object.Equals treats two nulls as equal.
                if (!SheetSettings.Exists(p => p.SqlParamName.Equals(param.SqlParamName) && object.Equals(p.Value, param.Value)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        ///     Searches for a tab with the specified activity Id
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        private CommonBaseTab GetTabByActivityId(int activityId)
        {
            // Each page is cast to CommonBaseTab, and only pages hosting an ActivityDetailsControl
            // are checked. A non-positive activity id never matches, so the method returns null
            // for it.
            foreach (CommonBaseTab tab in Bruc.TabControl.TabPages)
            {
                if (tab.UserControl is ActivityDetailsControl)
                {
                    // found
                    if (activityId > 0 && ((ActivityDetailsControl)tab.UserControl).ActivityId == activityId)
                    {
                        return tab;
                    }
                }
            }
            return null;
        }

        /// <summary>
        ///     Places the specified control on the current tab
        /// </summary>
        /// <param name="userControl"></param>
        private void LoadControl(CommonBaseControl userControl)
        {
            if (userControl != null)
            {
                // The control fills the tab and receives a back reference to it.
                UserControl = userControl;
                userControl.Dock = DockStyle.Fill;
                userControl.ParentTab = this;

                Controls.Add(userControl);
            }
        }

        private void parent_RefreshClick(object sender, DevExpress.XtraTab.XtraTabPage selectedPage)
        {
            // Refresh is shared by all tabs. The selected tab reloads with its stored parameters,
            // forced, so it reloads even when the settings are unchanged.
            if (this == selectedPage)
            {
                UpdateData(SheetSettings, true);
            }
        }
        #endregion
    }
}
