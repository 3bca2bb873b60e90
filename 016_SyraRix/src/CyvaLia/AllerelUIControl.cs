/*
 * Hosts a report view with a single MainTab built from the choices in a settings dialog, and
 * handles the base control's export, menu, settings, refresh and save events. ReportInit must run
 * first: it shows the dialog and loads the first tab. The handlers share _mainTab, the reused
 * _settingsForm and the permissions read at construction. Every reload goes through ReloadReport,
 * which asks what to do with unsaved edits before rebuilding the tab.
 */
using System.ComponentModel;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality.EventArgs;
using Ixvonex.Reports.Common.WaitWindow;
using SyraRix.Reports.EquipmentInventoryTool;
using SyraRix.Reports.EquipmentInventoryTool.Tabs;
using SyraRix.Reports.EquipmentInventoryTool.Utility;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraTab;

namespace CyvaLia
{
    /// <summary>
    /// Represents user control for working with reports. Contains main logic of report
    /// functioning
    /// </summary>
    public class AllerelUIControl : BaseReportUserControl
    {
        #region Member variables

        /// <summary>
        /// Null until the first LoadReport. After that, each load replaces it with a new tab built
        /// from the current settings.
        /// </summary>
        private MainTab _mainTab;
        private IContainer components;

        /// <summary>
        /// One instance is shown again on every settings click, so its choices carry over from one
        /// load to the next.
        /// </summary>
        private readonly SettingsForm _settingsForm = new SettingsForm();
        private UserPermissions _userPermissions;

        #endregion

        #region Constructors and destructor
        /// <summary>
        /// Initializes control events and localizers. Disables printer and PDF export.
        /// </summary>
        /// <param name="reportId">The report id in the data base</param>
        public AllerelUIControl(int reportId) : base(reportId)
        {
            InitializeComponent();
            
            // Read before the handlers below are attached, because the menu rendering handler uses
            // it to decide whether to show the save button.
            _userPermissions = DataProvider.GetUserPermissions();

            SetExportType(ExportToType.Printer, false);
            SetExportType(ExportToType.PDF, false);
            
            MenuButtonsRendering += AllerelUIControl_MenuButtonsRendering;
            SettingsFormClick += AllerelUIControl_SettingsFormClick;
            CustomExport += OnCustomExport;
            RefreshClick += AllerelUIControl_RefreshClick;
            SaveClick += AllerelUIControl_SaveClick;
            // The buttons were first laid out before this control's rendering handler was attached.
            RenderMenuButtons();

            // Active is static, so these localizers apply to every DevExpress grid and editor in
            // the process, not only this control.
            GridLocalizer.Active = new RussianGridLocalizer();
            Localizer.Active = new RussianEditorsLocalizer();
        }

        #endregion

        /// <summary>
        /// Returns 0 after the user confirms the dialog and the report loads. Returns 1 for any
        /// other dialog result, and then nothing is loaded.
        /// </summary>
        public int ReportInit()
        {
            if (_settingsForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                LoadReport();
                return 0;
            }
            else
            {
                return 1;
            }
        }

        #region Control event handlers

        /// <summary>
        /// Exports grid to xls
        /// </summary>
        private void OnCustomExport(object sender, CustomExportEventArgs customExportEventArgs)
        {
            // With nothing loaded, the event is still marked handled even though no file is
            // written.
            if (!WasReportLoaded)
            {
                customExportEventArgs.Handled = true;
                return;                
            }

            string pathToExportTo = SelectFilePath(customExportEventArgs.ExportType);
            // Exports only when a non-empty path came back and an export page was supplied. Either
            // way, the event is marked handled below.
            if (!string.IsNullOrEmpty(pathToExportTo) && customExportEventArgs.ExportPage != null)
            {
                _mainTab.ExportToXls(pathToExportTo, customExportEventArgs.ExportType);
            }

            customExportEventArgs.Handled = true;
        }

        /// <summary>
        /// Sets which menu buttons are shown. The save button is hidden for read-only users.
        /// </summary>
        private void AllerelUIControl_MenuButtonsRendering(object sender, BaseReportUserControl.MenuButtonsRenderingEventArgs eventArgs)
        {
            eventArgs.ShowExportAllBtn = false;
            eventArgs.ShowPrintAllBtn = false;
            eventArgs.ShowPrintBtn = false;
            eventArgs.ShowExportBtn = true;
            // Every permission level other than Read shows the save button.
            eventArgs.ShowSaveBtn = _userPermissions != UserPermissions.Read;
        }

        private void AllerelUIControl_SettingsFormClick(object sender, XtraTabPage selectedPage)
        {
            if (_settingsForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The layout is saved only when a report exists, and before ReloadReport replaces
                // _mainTab.
                if(WasReportLoaded)
                    _mainTab.MainControl.SaveLayout();
                ReloadReport();
            }                                    
        }

		private void AllerelUIControl_RefreshClick(object sender, XtraTabPage selectedPage)
		{
		    if (!WasReportLoaded) return;

		    _mainTab.MainControl.SaveLayout();
		    ReloadReport();
		}

        private void AllerelUIControl_SaveClick(object sender, XtraTabPage selectedPage)
        {
            // Does nothing when IsDataSaved reports no pending edits. After saving, the tab is
            // rebuilt directly, without the data mapping step that ReloadReport performs.
            if (!WasReportLoaded || _mainTab.IsDataSaved) return;

            _mainTab.MainControl.SaveLayout();
            SaveChanges();
            LoadReport();            
        }

        #endregion

        private void SaveChanges()
        {
            _mainTab.SaveChanges();
        }

        private void LoadReport()
        {
            // The old tab is removed before the new MainTab is created. The new tab is added to
            // tabManager before its own LoadReport runs.
            tabManager.TabPages.Clear();

            WaitManager.StartWait();
            try
            {
                ReportInfo reportInfo = _settingsForm.GetSettingsData();
                _mainTab = new MainTab(reportInfo, _userPermissions);
                tabManager.TabPages.Add(_mainTab);
                _mainTab.LoadReport();
            }
            finally
            {
                // Runs even if building or loading the tab throws, so the wait indicator is always
                // closed.
                WaitManager.StopWait();
            }
        }

        private void ReloadReport()
        {
            // With no pending edits, the data is mapped and the tab rebuilt at once. Otherwise the
            // user is asked whether to save first.
            if (_mainTab.IsDataSaved)
            {
                DataProvider.PerformMappingOfNewlyLoadedData();
                LoadReport();
            }
            else
            {
                var confirmResult = XtraMessageBox.Show("Некоторые изменения не сохранены и могут быть утеряны. Сохранить изменения?",
                    "Внимание", System.Windows.Forms.MessageBoxButtons.YesNoCancel);

                switch (confirmResult)
                {
                    // Cancel keeps the current tab and its edits. Yes saves, then reloads. No
                    // reloads and drops the edits.
                    case System.Windows.Forms.DialogResult.Cancel:
                        return;
                    case System.Windows.Forms.DialogResult.Yes:
                        SaveChanges();
                        DataProvider.PerformMappingOfNewlyLoadedData();
                        LoadReport();
                        break;
                    case System.Windows.Forms.DialogResult.No:
                        DataProvider.PerformMappingOfNewlyLoadedData();
                        LoadReport();
                        break;
                }
            }
        }

        /// <summary>
        /// Reads MainControl on the current _mainTab, so it is true once that tab has a main
        /// control.
        /// </summary>
        private bool WasReportLoaded
        {
            get { return _mainTab.MainControl != null; }
        }


        /// <summary>
        /// Disposes the designer's component container before handing off to the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
