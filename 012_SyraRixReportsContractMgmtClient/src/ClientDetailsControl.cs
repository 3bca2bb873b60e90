/*
 * Shows one client's details as four sub-tabs (common info, addresses, contracts, history) under a
 * toolbar with Save and Remove. The constructor builds the designer controls and then wraps each
 * sub-control in its own tab page, sharing the MainData object and the UpdateMainView event with
 * it. LoadData refreshes access rights into MainData before loading each tab and setting the
 * toolbar buttons. SaveClient validates the common and address tabs together, writes the common
 * record first, and then saves addresses under the client id the backend returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.Common;
using Resource = SyraRix.Reports.ContractMgmtClients.Localization.Resource;
using DevExpress.XtraTab;

namespace SyraRix.Reports.ContractMgmtClients
{
    public class ClientDetailsControl : CommonBaseControl
    {
        private ClientDetailsCommon controlCommon;
        private ClientDetailsAddresses controlAddresses;
        private ClientDetailsContracts controlContracts;
        private ClientDetailsHistory controlHistory;
        /// <summary>
        /// Zero or a negative value marks a client not yet saved (see IsEditMode); after the first
        /// successful insert, SaveClient replaces it with the id the backend returns.
        /// </summary>
        private int clientId;
        /// <summary>
        /// Holds the four sub-controls so UpdateControlVisualState can pass the call on to each of
        /// them.
        /// </summary>
        private IList<CommonBaseControl> tabs;

        private IContainer components;
        private XtraTabControl tabControl;
        private BarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private Bar barMain;
        private BarButtonItem barButtonRemove;
        private DevExpress.Utils.ImageCollection imCollection;
        private BarButtonItem barButtonRefreshText;
        private BarButtonItem barButtonRefreshImg;
        private BarButtonItem barButtonSave;
        private BarStaticItem barRefreshText;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboChannel;
        private BarButtonItem barButtonRemoveAddr;

        public ClientDetailsControl(CommonBaseTab parentTab, int clientId)
            : base(parentTab)
        {
            // This must run before InitTabControl, because AddTab adds pages to tabControl, which
            // is created here.
            InitializeComponent();
            controlCommon = new ClientDetailsCommon();
            controlAddresses = new ClientDetailsAddresses();
            controlContracts = new ClientDetailsContracts();
            controlHistory = new ClientDetailsHistory(parentTab);

            tabs = new List<CommonBaseControl>()
                       {controlCommon, controlAddresses, controlContracts, controlHistory};
            
            this.clientId = clientId;
            InitTabControl();
        }

        public void LoadData()
        {
           LoadData(true);
        }

        public void LoadData(bool selectTab)
        {
            // Runs first because the sub-controls share the MainData object that AddTab gave them,
            // and UpdateBarButtons reads its access flags.
            LoadAccessLevel();
           
            // at first, Common tab
            controlCommon.LoadData(ClientId, controlAddresses.FirstAddressId);
            // then forward tabs for avoid double query
            controlAddresses.LoadData(ClientId, controlAddresses.FirstAddressId);
            controlContracts.LoadData(ClientId, controlAddresses.FirstAddressId);
            controlHistory.LoadData(ClientId, controlAddresses.FirstAddressId);

            if (selectTab)
            {
                // An existing client opens on the first page (Common); a new one opens on the
                // second page (Addresses).
                tabControl.SelectedTabPageIndex = IsEditMode ? 0 : 1;
            }

            UpdateBarButtons();
        }

        private void LoadAccessLevel()
        {
            MainData.AccessLevel = DataProvider.AccessLevel;
            MainData.UserLevel = DataProvider.UserLevel;
            MainData.HasAccessToAllAddresses = DataProvider.GetHasAccessToAddresses(ClientId);
        }

        public int ClientId
        {
            get { return clientId; }
        }

        private bool IsEditMode
        {
            // For example, 42 means an existing client and switches on edit mode, while 0 is
            // treated as a new client.
            get { return clientId > 0; } 
        }

        private void InitTabControl()
        {
            AddTab(controlCommon, Resource.TabInfo);
            AddTab(controlAddresses, Resource.TabAddresses);
            AddTab(controlContracts, Resource.TabContracts);
            AddTab(controlHistory, Resource.TabHistory);
            
            UpdateTabStatus();
        }

        public void UpdateTabStatus()
        {
            bool isClientLoaded = true;
            // FirstAddressId is above zero only after the addresses tab has a stored address.
            bool isAddrLoaded = controlAddresses.FirstAddressId > 0;

            if (controlCommon.IsForAutoPopulate())
            {
                // On auto-populate, the common tab is reloaded with the first address, so its
                // fields follow that address.
                if (isAddrLoaded)
                    OnFirstAddressIsLoaded(controlAddresses.FirstAddressId);
            }
            
            // All three listed pages are enabled with true here; the Addresses page is not touched
            // by this method.
            EnableSubTab(ClientDetailsTabType.Common, isClientLoaded);
            EnableSubTab(ClientDetailsTabType.Contracts, isClientLoaded);
            EnableSubTab(ClientDetailsTabType.History, isClientLoaded);
        }

        private void OnFirstAddressIsLoaded(long addressId)
        {
            controlCommon.LoadData(ClientId, addressId);
        }

        private void UpdateBarButtons()
        {
            // Removal needs four things: a saved client, read-write access, access to every
            // address of the client, and no contracts.
            barButtonRemove.Enabled = IsEditMode && MainData.CheckAccessLevel(AccessLevelType.ReadWrite) 
                                      && MainData.HasAccessToAllAddresses
                                      && controlContracts.ContractsCount == 0;
            barButtonSave.Enabled = MainData.CheckAccessLevel(AccessLevelType.ReadWrite);
        }

        private CommonBaseTab GetSubTab(ClientDetailsTabType type)
        {
            // The enum value is used directly as the page index, so it must match the order in
            // which InitTabControl adds the pages.
            return tabControl.TabPages[(int)type] as CommonBaseTab;
        }

        private void EnableSubTab(ClientDetailsTabType type, bool enable)
        {
            GetSubTab(type).PageEnabled = enable;
        }

        private void AddTab(CommonBaseControl content, string tabName)
        {
            // With no ParentTab, no page is added and the content is not wired, so GetSubTab has
            // no page to return.
            if (content != null && ParentTab != null)
            {
                CommonBaseTab tab = new CommonBaseTab();
                tab.Preferences = ParentTab.Preferences;
                // The content gets its own wrapper tab as ParentTab, not this control's tab; the
                // wrapper shares the parent's Preferences.
                content.ParentTab = tab;
                tab.Init(ParentTab.Bruc, content, tabName);
                tabControl.TabPages.Add(tab);

                // Any sub-control that raises UpdateMainView makes this control re-run
                // UpdateTabStatus.
                content.UpdateMainView += new EventHandler(content_UpdateMainView);
                content.AutoScroll = true;
                content.MainData = MainData;
            }
        }

        private void DeleteClient()
        {
            if (ClientId > 0 && ParentTab != null)
            {
                DialogResult result = XtraMessageBox.Show(
                    string.Format(Resource.ConfirmClientDelete, ParentTab.Text),
                    Application.ProductName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    // Only the Id is set on the DTO; that is all the delete call is given.
                    DataProvider.DeleteClientCommon(new ClientDetailsDTO { Id = ClientId });

                    //update parent node
                    ParentTab.CloseTab();
                    // The tab is closed first, and then the client list is refreshed so it no
                    // longer shows the deleted client.
                    ParentTab.UpdateClientListTab();
                }
            }
        }

        private void SaveClient()
        {
            ValidateMetadata commonInfoValidation = controlCommon.ValidateData();
            ValidateMetadata addrValidation = controlAddresses.ValidateData();
          
            // Both tabs are validated before anything is written, so a single failure blocks the
            // whole save.
            if (commonInfoValidation.IsCorrect && addrValidation.IsCorrect)
            {

                ClientDetailsDTO clientInfo = new ClientDetailsDTO();
                controlCommon.GetAllFields(clientInfo, ClientId);
                // The second argument tells the backend whether to update an existing record or
                // insert a new one; a result of zero or less means failure.
                int clientId = DataProvider.InsertClientCommon(clientInfo, IsEditMode);
                if (clientId <= 0)
                {
                    // Backend-related warning code for client name duplication
                    if (clientId == -123)
                    {                        
                        XtraMessageBox.Show(Resource.ErrorClientWithThisNameExists,
                            Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return;
                    }
                    else
                    {
                        ErrorManager.ShowErrorBox(Resource.SaveInvalidDataMultiple);
                    }
                    return;
                }

                if (!IsEditMode)
                    this.clientId = clientId;

                // The common record is already stored at this point, so when address saving fails
                // the client still exists and only the error message is shown.
                bool result = controlAddresses.SaveData(this.clientId);

                // addresses changed -> make dependent objects update themselves accordingly
                DataProvider.SetOutletDependentData(this.clientId);

                // Renames the tab to the saved client name.
                if (ParentTab != null)  // to prevent NPE in unit test
                    ParentTab.Text = clientInfo.Name;

                if (result)
                {
                    if (ParentTab != null)
                        ParentTab.UpdateClientListTab();
                    
                    XtraMessageBox.Show(Resource.SavedSuccessfull,
                                        Application.ProductName,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                }
                else
                {
                    XtraMessageBox.Show(Resource.SaveError,
                                        Application.ProductName,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                }

                // unchange status of buttons 
                LoadData(false);
                // LoadData(false) reloads all tabs but leaves the selected page where it was.
                UpdateBarButtons();

            }
            else
            {
                // Builds the quoted message list: with failures "A" and "B" the text is "'A', 'B'"
                // with num 2 and the multiple-errors format; with only "A" it is "'A'" with the
                // single format.
                int num = 0;
                StringBuilder str = new StringBuilder();
                if (!commonInfoValidation.IsCorrect && commonInfoValidation.Message != null)
                {
                    str.AppendFormat("'{0}'", commonInfoValidation.Message);  
                    num++;
                }
                if (!addrValidation.IsCorrect && addrValidation.Message != null)
                {
                    if (num == 0)
                        str.AppendFormat("'{0}'", addrValidation.Message);
                    else
                        str.AppendFormat(", '{0}'", addrValidation.Message);
                    num++;
                }
                // When both checks fail but neither gives a message, num stays 0 and the multiple
                // format gets an empty list.
                String message = string.Format(num == 1 ? Resource.SaveInvalidDataSingle : Resource.SaveInvalidDataMultiple, str);
                XtraMessageBox.Show(message,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        void content_UpdateMainView(object sender, EventArgs e)
        {
          UpdateTabStatus();
        }

        private void barButtonSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveClient();
        }

        private void barButtonRemove_ItemClick(object sender, ItemClickEventArgs e)
        {
            DeleteClient();
        }

        private void tabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // we're changing to COMMON tab, POC list has changed => update dependent tabs
            CommonBaseTab tab = e.Page as CommonBaseTab;
            // Refreshes only when moving onto the Common page after the address tab's POC list has
            // changed.
            if (tab != null && (tab.UserControl == controlCommon && controlAddresses.PocListChanged))
            {
                controlCommon.RefreshPOCDependentData(ClientId, controlAddresses.AliveAddresses());
                // Clearing the flag means the refresh runs once per change, not on every later
                // return to the page.
                controlAddresses.PocListChanged = false;
            }

            // Runs on every page change, so the buttons follow the contract count and the access
            // flags last loaded.
            UpdateBarButtons();
        }

        public override void UpdateControlVisualState()
        {
            foreach (CommonBaseControl control in tabs)
                control.UpdateControlVisualState();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tab control and the top toolbar. Only Save and Remove are linked with click
        /// handlers, the refresh items are created disabled, and ImageIndex 0, 1 and 2 match the
        /// delete, save and refresh keys set on imCollection.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ClientDetailsControl));
            tabControl = new XtraTabControl();
            barManager = new BarManager(components);
            barMain = new Bar();
            barButtonSave = new BarButtonItem();
            barButtonRemove = new BarButtonItem();
            barRefreshText = new BarStaticItem();
            barButtonRefreshImg = new BarButtonItem();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            imCollection = new DevExpress.Utils.ImageCollection(components);
            barButtonRefreshText = new BarButtonItem();
            barButtonRemoveAddr = new BarButtonItem();
            repositoryItemComboChannel = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((ISupportInitialize)tabControl).BeginInit();
            ((ISupportInitialize)barManager).BeginInit();
            ((ISupportInitialize)imCollection).BeginInit();
            ((ISupportInitialize)repositoryItemComboChannel).BeginInit();
            SuspendLayout();
            // 
            // tabControl
            // 
            tabControl.AppearancePage.Header.Options.UseTextOptions = true;
            tabControl.AppearancePage.Header.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            tabControl.Dock = DockStyle.Fill;
            tabControl.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.True;
            tabControl.Location = new Point(0, 34);
            tabControl.Name = "tabControl";
            tabControl.ShowHeaderFocus = DevExpress.Utils.DefaultBoolean.True;
            tabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;
            tabControl.Size = new Size(965, 512);
            tabControl.TabIndex = 4;
            tabControl.SelectedPageChanged += new TabPageChangedEventHandler(tabControl_SelectedPageChanged);
            // 
            // barManager
            // 
            barManager.AllowCustomization = false;
            barManager.AllowMoveBarOnToolbar = false;
            barManager.AllowQuickCustomization = false;
            barManager.AllowShowToolbarsPopup = false;
            barManager.Bars.AddRange(new Bar[] { barMain });
            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.Form = this;
            barManager.Images = imCollection;
            barManager.Items.AddRange(new BarItem[] {
                barButtonRemove,
                barButtonRefreshText,
                barButtonRefreshImg,
                barButtonSave,
                barRefreshText,
                barButtonRemoveAddr});
            barManager.MaxItemId = 23;
            barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemComboChannel });
            // 
            // barMain
            // 
            barMain.BarName = "Main";
            barMain.DockCol = 0;
            barMain.DockRow = 0;
            barMain.DockStyle = BarDockStyle.Top;
            barMain.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barButtonSave),
                new LinkPersistInfo(barButtonRemove, true),
                new LinkPersistInfo(barRefreshText, true),
                new LinkPersistInfo(barButtonRefreshImg)});
            barMain.OptionsBar.AllowQuickCustomization = false;
            barMain.OptionsBar.DisableClose = true;
            barMain.OptionsBar.DisableCustomization = true;
            barMain.OptionsBar.DrawDragBorder = false;
            barMain.OptionsBar.UseWholeRow = true;
            barMain.Text = "Main";
            // 
            // barButtonSave
            // 
            barButtonSave.Caption = "Сохранить все";
            barButtonSave.Description = "Сохранить изменения";
            barButtonSave.Id = 7;
            barButtonSave.ImageIndex = 1;
            barButtonSave.Name = "barButtonSave";
            barButtonSave.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barButtonSave.ItemClick += new ItemClickEventHandler(barButtonSave_ItemClick);
            // 
            // barButtonRemove
            // 
            barButtonRemove.Caption = "Удалить клиента";
            barButtonRemove.Id = 4;
            barButtonRemove.ImageIndex = 0;
            barButtonRemove.Name = "barButtonRemove";
            barButtonRemove.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barButtonRemove.ItemClick += new ItemClickEventHandler(barButtonRemove_ItemClick);
            // 
            // barRefreshText
            // 
            barRefreshText.Alignment = BarItemLinkAlignment.Right;
            barRefreshText.Border = BorderStyles.NoBorder;
            barRefreshText.Caption = "Для отмены изменений нажать кнопку \"Обновить\"";
            barRefreshText.Id = 16;
            barRefreshText.Name = "barRefreshText";
            barRefreshText.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barRefreshText.TextAlignment = StringAlignment.Near;
            // 
            // barButtonRefreshImg
            // 
            barButtonRefreshImg.Enabled = false;
            barButtonRefreshImg.Id = 6;
            barButtonRefreshImg.ImageIndex = 2;
            barButtonRefreshImg.Name = "barButtonRefreshImg";
            // 
            // imCollection
            // 
            imCollection.ImageSize = new Size(24, 24);
            imCollection.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("imCollection.ImageStream");
            imCollection.Images.SetKeyName(0, "delete.png");
            imCollection.Images.SetKeyName(1, "save.png");
            imCollection.Images.SetKeyName(2, "refresh_24.png");
            imCollection.Images.SetKeyName(3, "filter.png");
            // 
            // barButtonRefreshText
            // 
            barButtonRefreshText.Alignment = BarItemLinkAlignment.Right;
            barButtonRefreshText.Caption = "Для отмены изменений нажать кнопку \"Обновить\"";
            barButtonRefreshText.Enabled = false;
            barButtonRefreshText.Id = 5;
            barButtonRefreshText.Name = "barButtonRefreshText";
            barButtonRefreshText.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // 
            // barButtonRemoveAddr
            // 
            barButtonRemoveAddr.Caption = "Удалить адреску";
            barButtonRemoveAddr.Id = 22;
            barButtonRemoveAddr.ImageIndex = 0;
            barButtonRemoveAddr.Name = "barButtonRemoveAddr";
            barButtonRemoveAddr.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemComboChannel
            // 
            repositoryItemComboChannel.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            repositoryItemComboChannel.AutoHeight = false;
            repositoryItemComboChannel.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            repositoryItemComboChannel.Name = "repositoryItemComboChannel";
            repositoryItemComboChannel.TextEditStyle = TextEditStyles.HideTextEditor;
            // 
            // ClientDetailsControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(tabControl);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "ClientDetailsControl";
            Size = new Size(965, 546);
            ((ISupportInitialize)tabControl).EndInit();
            ((ISupportInitialize)barManager).EndInit();
            ((ISupportInitialize)imCollection).EndInit();
            ((ISupportInitialize)repositoryItemComboChannel).EndInit();
            ResumeLayout(false);
        }
    }
}
