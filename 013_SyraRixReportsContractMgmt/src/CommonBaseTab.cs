/*
 * Base tab page for the contract report. It hosts one user control that fills the page, wires
 * itself to the shared report control's refresh and menu-rendering events, and reloads its data
 * when given a new parameter set. UpdateSheet adds and selects the page. UpdateData skips the
 * reload when the set matches the stored SheetSettings unless forced, and runs the virtual
 * LoadData between the shared control's construct and destruct temporary-data calls.
 * LoadDetailsTab opens or reselects a details tab by caption, and UpdateContractListTab pushes
 * this tab's settings to the list tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using SyraRix.Reports.ContractMgmt.UserControls;
using CyvaLia;

namespace SyraRix.Reports.ContractMgmt {
    public class CommonBaseTab : XtraTabPage {
        #region properties

        /// <summary>
        /// Fixed per instance at construction; LoadDetailsTab copies it into the parameter set it
        /// builds for a new details tab.
        /// </summary>
        private readonly Guid _tabId = Guid.NewGuid();

        public ContractDetailsTabType TabType {
            get {
                // Maps the page's position to the enum by index, so the first page gives the
                // enum's zero value; a page not in the control gives Unknown.
                return TabControl.TabPages.Contains(this) ? (ContractDetailsTabType) TabControl.TabPages.IndexOf(this) : ContractDetailsTabType.Unknown;
            }
        }
        
        /// <summary>
        /// Last parameter set applied by UpdateData; CompareSettings checks new sets against it and
        /// the refresh handler reloads with it.
        /// </summary>
        protected SheetParamCollection SheetSettings { get; set; }
        /// <summary>
        /// UserControl property
        /// </summary>
        public CommonBaseControl UserControl {
            get;
            set;
        }

        public Guid TabId {
            get { return _tabId; }
        }
        #endregion properties
        
        #region methods
        /// <summary> Initialization </summary>
        public void Init(CommonBaseControl userControl, string tabName) {
            if (DesignMode) {
                return;
            }

            Text = tabName;

            LoadControl(userControl);

            // Without the shared report control the page keeps its content but gets no refresh or
            // menu handling.
            if (AllerelUIControl.Bruc == null) {
                return;
            }

            AllerelUIControl.Bruc.RefreshClick += parent_RefreshClick;

            // Every tab adds its own handler, and each acts only when it is the selected page,
            // leaving export as the only one of these buttons shown.
            AllerelUIControl.Bruc.MenuButtonsRendering += delegate(object x, BaseReportUserControl.MenuButtonsRenderingEventArgs args) {
                if (args.SelectedPage != this) {
                    return;
                }

                args.ShowParametersBtn = false;
                args.ShowExportAllBtn = false;
                args.ShowExportBtn = true;
                args.ShowPrintAllBtn = false;
                args.ShowPrintBtn = false;
            };
        }

        /// <summary> Load control </summary>
        private void LoadControl(CommonBaseControl userControl) {
            if (userControl == null) {
                return;
            }

            UserControl = userControl;

            userControl.Dock = DockStyle.Fill;

            userControl.ParentTab = this;

            Controls.Add(userControl);
        }

        /// <summary> Activate tab </summary>
        public void ActivateTab() {
            TabControl.SelectedTabPage = this;
        }

        /// <summary> Update tab parameters
        /// null - close tab
        /// default (not null) - update data </summary>
        public void UpdateSheet(SheetParamCollection settings) {
            
            // A non-null set adds the page back if it was removed. The reload is not forced, so an
            // unchanged set leaves the data as is, but the page is still selected.
            if (settings != null) {
                if (!AllerelUIControl.Bruc.TabControl.TabPages.Contains(this)) {
                    AllerelUIControl.Bruc.TabControl.TabPages.Add(this);
                }
                UpdateData(settings, false, reloadAllTabs:true);

                AllerelUIControl.Bruc.TabControl.SelectedTabPage = this;
            } else {
                if (AllerelUIControl.Bruc.TabControl.TabPages.Contains(this)) {
                    AllerelUIControl.Bruc.TabControl.TabPages.Remove(this);
                }
            }
        }

        /// <summary> Update tab data </summary>        
        public void UpdateData(SheetParamCollection parameters, bool isForce, bool reloadAllTabs) {
            // Forced calls reload even with an identical set; a null set never reloads.
            if (parameters == null || (!isForce && CompareSettings(parameters))) {
                return;
            }
            
            SheetSettings = parameters;

            // LoadData runs between ConstructTemporaryData and DestructTemporaryData, and the
            // shared control is handed the same parameter set.
            AllerelUIControl.Bruc.ConstructTemporaryData(parameters);

            LoadData(reloadAllTabs);

            AllerelUIControl.Bruc.DestructTemporaryData();
        }

        /// <summary> Load tab data </summary>
        public virtual void LoadData(bool reloadAllTabs) {
        }

        /// <summary>
        /// With checkUniqueName, an existing page whose caption matches is selected instead of
        /// opening a new one; without the check, a repeated caption always opens another page.
        /// </summary>
        public void LoadDetailsTab(bool checkUniqueName, string tabName, CommonBaseExternalData data) {
            CommonBaseTab tab = null;
            if (checkUniqueName) {
                tab = GetTabByName(tabName);
            }

            if (tab == null) {
                // With more than 10 pages already open (11 or more), a warning is shown and no
                // page is created.
                if (AllerelUIControl.Bruc.TabControl.TabPages.Count > 10) {
                    XtraMessageBox.Show(Resource.TabMaxCount, Application.ProductName, MessageBoxButtons.OK,MessageBoxIcon.Warning);
                    return;
                }

                var details = new ContractDetailsTab(tabName, data);
                // The new set carries the details tab's own id. That tab has no settings yet, so
                // CompareSettings reports a difference and the first load runs.
                var parameters = new SheetParamCollection {TabId = details.TabId, TableDataType = Ixvonex.Reports.ConfigXmlParser.Model.TableType.StoredProcedure};
                details.UpdateSheet(parameters);
            } else {
                AllerelUIControl.Bruc.TabControl.SelectedTabPage = tab;
            }
        }

        public void CloseTab() {
            AllerelUIControl.Bruc.TabControl.TabPages.Remove(this);
        }

        public void UpdateContractListTab() {
            if (ContractListTab.ContractList != null) {
                // The list tab reloads with this tab's settings, forced; if this tab has none yet,
                // UpdateData returns without loading.
                ContractListTab.ContractList.UpdateData(SheetSettings, true, reloadAllTabs:true);
            }
        }

        private CommonBaseTab GetTabByName(string tabName) {
            foreach (CommonBaseTab tab in AllerelUIControl.Bruc.TabControl.TabPages) {
                // ignoreCase is false, so captions must match in letter case as well.
                if (string.Compare(tab.Text, tabName, false) == 0) {
                    return tab;
                }
            }

            return null;
        }
        #endregion methods

        #region private functions

        /// <summary> Compare settings with previous ones </summary>
        private bool CompareSettings(SheetParamCollection settings) {
            if (SheetSettings == null || settings == null || SheetSettings.Count != settings.Count) {
                return false;
            }

            // Each new parameter must match some old one by name and value; with equal counts and
            // duplicate names this can report equal for sets that differ. Null values compare equal
            // only to null.
            return settings.All(par => SheetSettings.Exists(p => (p.SqlParamName.Equals(par.SqlParamName) && object.Equals(p.Value, par.Value))));
        }

        /// <summary> Event handler for Report's Refresh Button </summary>   
        private void parent_RefreshClick(object sender, XtraTabPage selectedPage) {
            // The shared Refresh button reloads only the selected page, forced with its stored
            // settings, and passes reloadAllTabs false.
            if (this == selectedPage){
                UpdateData(SheetSettings, true, reloadAllTabs: false);
            }
        }


        #endregion private functions
    }
}
