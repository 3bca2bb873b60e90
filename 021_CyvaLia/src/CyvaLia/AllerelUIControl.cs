/*
 * Hosts a report whose tabs are built from a settings form and lets the user edit, save, print and
 * export those tabs. Callers queue a settings form through AddForm before construction; the
 * constructor takes the most recently added form, builds the sheets from its parameters and wires
 * grid handlers. Toolbar events from the base control are routed to this class's handlers for
 * settings, save, close, export, refresh and the daily-plan save. Grid handlers grey out empty
 * numeric cells and limit editing of EvdaTraSD by the row's EvdaTraBSM value. The settings-form
 * list and ReportControl are static, so they are shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.allerelM1M2OnTrade;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraPrinting.Preview;
using Ixvonex.Reports.allerelM1M2OnTrade.Properties;
using DevExpress.XtraGrid.Columns;


namespace CyvaLia
{
    /// <summary>
    /// Codebehind-класс элемента управления
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public partial class AllerelUIControl : BaseReportUserControl
    {
        /// <summary>
        /// Settings forms shared by all instances: AddForm appends, getForm reads the last entry
        /// and OnControlRemoved removes this instance's form.
        /// </summary>
        public static List<allerelM1M2OnTradeSettingsForm> Forms;
        /// <summary>
        /// Set at the end of every constructor, so it refers to the most recently constructed
        /// instance.
        /// </summary>
        public static AllerelUIControl ReportControl;
        /// <summary>
        /// Stays null when no form was queued; the constructor then skips all sheet setup, and the
        /// settings handler checks for null before showing the dialog.
        /// </summary>
        private allerelM1M2OnTradeSettingsForm setForm;

        /// <summary>
        /// Конструктор элемента представления отчета
        /// </summary>
        /// <param name="reportId">Идентификатор отчета, который показывает данный элемент</param>
        public AllerelUIControl(int reportId)
            : base(reportId)
        {
            InitializeComponent();

            // Sheet setup runs only with a queued form; the toolbar event subscriptions below are
            // made either way.
            if (getForm() != null)
            {
                setForm = getForm();
                setForm.SetParent(this);
                off_reports = true;
                btnSaveForPDA.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;

                // The tabs must exist before the loops below, because they walk
                // tabManager.TabPages.
                UpdateSheets(setForm.SheetParamsList);
                tabManager.SelectedTabPageIndex = 0;

                foreach (XtraTabPage page in tabManager.TabPages)
                {
                    BaseTab baseTab = page as BaseTab;
                    if (baseTab != null)
                    {
                        // Gives the tab a delegate instead of a fixed value; it always answers
                        // true.
                        baseTab.IsNeedFitToPage = IsNeedFitTabToOnePage;
                    }
                }
                Attach_DetachShowingEditorEvent(true);
                AttachEventHandlers(null);
                CustomSettings();

            }
            SettingsFormClick += AllerelUIControl_SettingsFormClick;
            SaveClick += AllerelUIControl_SaveClick;
            MenuCloseClick += AllerelUIControl_CloseClick;
            ExportClick += AllerelUIControl_ExportClick;
            RefreshClick += AllerelUIControl_RefreshClick;
            SaveForPDAClick += AllerelUIControl_SaveForPDAClick;
            ReportControl = this;

        }


        /// <summary>
        /// Re-attaches the ShowingEditor handler to every eligible tab after a save.
        /// </summary>
        void AllerelUIControl_SaveClick(object sender, XtraTabPage selectedPage)
        {
            this.Attach_DetachShowingEditorEvent(true);
        }

        /// <summary>
        /// Styles only columns whose field name parses as an integer. It paints a cell grey when
        /// the bound table lacks that column or holds DBNull there. For example, a column named "5"
        /// with a null value turns Gainsboro, while a column named "Name" is skipped.
        /// </summary>
        void M1C_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            int templ;
            if (!int.TryParse(e.Column.FieldName, out templ))
                return;
            BandedGridView view = (BandedGridView)sender;
            GridControl grid = view.GridControl;
            // The row handle is converted to a data-source index so the lookup still finds the
            // right DataRow when the view is sorted or filtered.
            DataRow dataRow = ((DataTable)grid.DataSource).Rows[view.GetDataSourceRowIndex(e.RowHandle)];
            if (!dataRow.Table.Columns.Contains(e.Column.FieldName) || dataRow.IsNull(e.Column.FieldName))
            {
                e.Appearance.BackColor = Color.Gainsboro;
                e.Appearance.BackColor2 = Color.Gainsboro;
            }
        }

        /// <summary>
        /// Returns true as soon as any BaseTab reports DataModified; non-BaseTab pages are ignored.
        /// </summary>
        public bool HasUnsavedData()
        {
            foreach (XtraTabPage page in tabManager.TabPages)
            {
                if (page is BaseTab)
                {
                    BaseTab tab = page as BaseTab;
                    if (tab.DataModified)
                        return true;
                }
            }
            return false;
        }

        public bool IsNeedFitTabToOnePage()
        {
            return true;
        }

        /// <summary>
        /// Keeps saving the remaining modified tabs after a failure, so one failed tab still leaves
        /// the others saved; the result is false if any save failed.
        /// </summary>
        public bool SaveUnsavedData()
        {
            bool result = true;
            foreach (XtraTabPage page in tabManager.TabPages)
            {
                if (page is BaseTab)
                {
                    BaseTab tab = page as BaseTab;
                    if (tab.DataModified)
                        if (!tab.SaveChanges())
                            result = false;
                }
            }
            return result;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            // Takes this instance's form out of the shared list so getForm won't hand it to a
            // later instance.
            if (Forms != null)
                Forms.Remove(setForm);
            base.OnControlRemoved(e);
        }

        private void Attach_DetachShowingEditorEvent(bool isAttaching)
        {
            foreach (XtraTabPage page in tabManager.TabPages)
            {
                Attach_DetachShowingEditorEvent(page, isAttaching);
            }
        }

        /// <summary>
        /// The editor handler goes only on the second grid of a Regular-type sheet that has at
        /// least two grids and whose title is longer than four characters and begins with M1_B;
        /// every other page returns at once.
        /// </summary>
        private void Attach_DetachShowingEditorEvent(XtraTabPage page, bool isAttaching)
        {

            BaseTab sheet = page as BaseTab;
            if (sheet == null || sheet.SheetSettings.TableDataType != Ixvonex.Reports.ConfigXmlParser.Model.TableType.Regular
              || sheet.Text.Length <= 4 || !sheet.Text.Substring(0, 4).Equals(Constants.M1_B) || sheet.Length < 2) return;
            BandedGridView bandedView = (BandedGridView)((GridControl)sheet.GetGrid(1).GridControl).DefaultView;
            if (bandedView != null)
            {
                if (isAttaching)
                    bandedView.ShowingEditor += grid_ShowingEditor;
                else
                    bandedView.ShowingEditor -= grid_ShowingEditor;
            }

        }

        /// <summary>
        /// The base print-all handler is removed before the M1M2 handler is added, so a click runs
        /// only the latter.
        /// </summary>
        private void CustomSettings()
        {
            cmbTab.Visible = true;
            lblTab.Visible = true;
            btnPrintAll.ItemClick -= base.btnPrintAll_ItemClick;
            btnPrintAll.ItemClick += btnPrintAll_ItemClick_M1M2;
            btnPrintAll.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            cmbTab.SelectedIndexChanged += SelectedIndexChanged;
            FillComboBox();
        }

        /// <summary>
        /// Any type other than Rtf, Excel or Xlsx writes nothing; for Excel the header becomes the
        /// sheet name and cells are exported as text.
        /// </summary>
        private void Export(CompositeLink cl, string fName, ExportToType type, string header)
        {
            switch (type)
            {
                case ExportToType.Rtf:
                    cl.PrintingSystem.ExportToRtf(fName);
                    break;

                case ExportToType.Excel:
                    cl.PrintingSystem.ExportToXls(fName, new XlsExportOptions { SheetName = header, TextExportMode = TextExportMode.Text });
                    break;

                case ExportToType.Xlsx:
                    cl.PrintingSystem.ExportToXlsx(fName);
                    break;
            }
        }

        /// <summary>
        /// Each combo item keeps its tab page in Id, which SelectedIndexChanged casts back to
        /// switch tabs.
        /// </summary>
        private void FillComboBox()
        {
            cmbTab.Properties.Items.Clear();
            List<XtraTabPage> pages = new List<XtraTabPage>(tabManager.TabPages);
            foreach (XtraTabPage page in pages)
            {
                cmbTab.Properties.Items.Add(new ComboBoxItem() { Id = page, Text = page.Text });
            }
            try
            {
                // With no items, Items[0] throws ArgumentOutOfRangeException, which this catch
                // ignores.
                cmbTab.Text = ((ComboBoxItem)cmbTab.Properties.Items[0]).Text;
            }

            catch (ArgumentOutOfRangeException) { }
        }


        /// <summary>
        /// Returns the last form added, or null when the list is null or empty.
        /// </summary>
        private allerelM1M2OnTradeSettingsForm getForm()
        {
            if (Forms != null && Forms.Count > 0)
                return Forms[Forms.Count - 1];
            return null;
        }

        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting the item whose text equals Resources.All leaves the current tab unchanged.
            if (!cmbTab.Text.Equals(Resources.All))
                tabManager.SelectedTabPage = (XtraTabPage)((ComboBoxItem)cmbTab.SelectedItem).Id;
        }

        /// <summary>
        /// Returns false to keep the tab open when the user cancels or the save fails. It returns
        /// true when the page is not a BaseTab, has no changes, the user declines saving, or the
        /// save succeeds.
        /// </summary>
        bool AllerelUIControl_CloseClick(object sender, XtraTabPage selectedPage)
        {
            if (selectedPage is BaseTab)
            {
                BaseTab sheet = selectedPage as BaseTab;
                if (sheet.DataModified)
                {
                    var res = DevExpress.XtraEditors.XtraMessageBox.Show(Resources.SaveData, Resources.DataNotSaved, MessageBoxButtons.YesNoCancel);
                    if (res == System.Windows.Forms.DialogResult.Yes)
                    {
                        var saveRes = sheet.SaveChanges();
                        if (saveRes == true)
                            DevExpress.XtraEditors.XtraMessageBox.Show(Resources.DataSaved);
                        else
                            return false;
                    }
                    else
                        if (res == System.Windows.Forms.DialogResult.Cancel)
                            return false;
                }
            }
            return true;
        }

        void AllerelUIControl_ExportClick(object sender, XtraTabPage selectedPage, ExportToType type, string fName)
        {
            // Other export types are ignored here.
            if (type == ExportToType.Rtf || type == ExportToType.Excel || type == ExportToType.Xlsx)
            {
                CompositeLink cl = new CompositeLink(new PrintingSystem() { });
                if (selectedPage is BaseTab)
                {
                    cl.Links.Add(((BaseTab)selectedPage).PrepareCompositeLink());
                    // The gap between consecutive links is set to one pixel less than the usable
                    // page height.
                    cl.BreakSpace = (int)(cl.PrintingSystem.PageSettings.UsablePageSizeInPixels.Height - 1);
                }
                cl.CreateDocument();
                Export(cl, fName, type, selectedPage.Text);
            }
        }

        /// <summary>
        /// Only the refreshed page gets its grid sizing and editor handler reapplied.
        /// </summary>
        void AllerelUIControl_RefreshClick(object sender, XtraTabPage selectedpage)
        {

            AttachEventHandlers(selectedpage);
            Attach_DetachShowingEditorEvent(selectedpage, true);
        }

        /// <summary>
        /// A null tab means every page of TabControl, otherwise just the given page.
        /// </summary>
        void AttachEventHandlers(XtraTabPage tab)
        {
            foreach (var page in tab == null ? TabControl.TabPages.ToArray() : new XtraTabPage[] { tab })
            {
                // Sizing applies only while the settings form's active table type is Pivot.
                if (setForm.ActiveTableTypes == Ixvonex.Reports.ConfigXmlParser.Model.TableType.Pivot)
                {
                    var osa = page as BaseTab;
                    // Targets pages listed under the M1C tab id in the form's M1Tabs that hold
                    // exactly two grids.
                    if (osa != null && setForm.M1Tabs[Constants.M1CTabId].Contains(osa.SheetStructure.Id) && osa.Length == 2)
                    {
                        var grid = osa.GetGrid(0);
                        // The height is fixed at 20 pixels per row plus a constant. For example,
                        // 10 rows give 10*20+275 = 475 for the first grid; the second grid uses
                        // +315, giving 515. The minimum and maximum sizes pin it there.
                        int height = ((DataTable)((GridControl)grid.GridControl).DataSource).Rows.Count * 20 + 275;
                        grid.Height = height;
                        grid.MinimumSize = new Size(0, height);
                        grid.MaximumSize = new Size(0, height);
                        ((BandedGridView)((GridControl)grid.GridControl).DefaultView).RowCellStyle += M1C_RowCellStyle;
                        var grid2 = osa.GetGrid(1);
                        int height2 = ((DataTable)((GridControl)grid2.GridControl).DataSource).Rows.Count * 20 + 315;
                        grid2.Height = height2;
                        grid2.MinimumSize = new Size(0, height2);
                        grid2.MaximumSize = new Size(0, height2);
                        ((BandedGridView)((GridControl)grid2.GridControl).DefaultView).RowCellStyle += M1C_RowCellStyle;
                        osa.Refresh();
                    }
                }
            }

        }

        /// <summary>
        /// Offers to save pending changes and detaches the editor handlers while the settings
        /// dialog is open. After OK it rebuilds the sheets, the tab combo and the grid sizing, then
        /// re-attaches the editor handlers.
        /// </summary>
        void AllerelUIControl_SettingsFormClick(object sender, XtraTabPage selectedPage)
        {
            bool flg = true;
            if (HasUnsavedData())
            {
                var res = DevExpress.XtraEditors.XtraMessageBox.Show(Resources.SaveBeforeModifySettings, Resources.DataNotSaved, MessageBoxButtons.YesNo);
                if (res == System.Windows.Forms.DialogResult.Yes)
                    if (SaveUnsavedData())
                        DevExpress.XtraEditors.XtraMessageBox.Show(Resources.DataSaved);

                if (res == System.Windows.Forms.DialogResult.Cancel)
                    flg = false;
            }
            // Detached before UpdateSheets can replace the tabs, then re-attached at the end
            // whether or not the dialog was confirmed.
            Attach_DetachShowingEditorEvent(false);
            if (flg && setForm != null && setForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.UpdateSheets(setForm.SheetParamsList);
                FillComboBox();
                AttachEventHandlers(null);
            }

            Attach_DetachShowingEditorEvent(true);
        }

        /// <summary>
        /// Collects every page implementing IPrint into one composite document and opens it in a
        /// preview window instead of printing directly.
        /// </summary>
        void btnPrintAll_ItemClick_M1M2(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CompositeLink cl = new CompositeLink(new PrintingSystem());
            foreach (Object tab in tabManager.TabPages)
            {
                if (tab is IPrint)
                {
                    cl.Links.Add(((IPrint)tab).PrepareCompositeLink());
                    cl.BreakSpace = (int)(cl.PrintingSystem.PageSettings.UsablePageSizeInPixels.Height - 1);
                }
            }
            cl.CreateDocument();
            cl.PrintingSystem.PreviewFormEx.Show();
        }

        void grid_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs before a cell editor opens in the second grid of an M1_B sheet.
            BandedGridView view = (BandedGridView)sender;
            if (view != null)
            {
                bool bsmValue;
                // Leaves without changes when the row's EvdaTraBSM value can't be read as a boolean.
                if (!Boolean.TryParse(view.GetRowCellValue(view.FocusedRowHandle, "EvdaTraBSM").ToString(), out bsmValue)) return;
                // EvdaTraSD can only be edited when EvdaTraBSM is true; opening the EvdaTraBSM editor while
                // it is true clears EvdaTraSD.
                if (view.FocusedColumn.FieldName == "EvdaTraSD" && !bsmValue)
                    e.Cancel = true;
                if (view.FocusedColumn.FieldName == "EvdaTraBSM")
                    if (bsmValue)
                        view.SetRowCellValue(view.FocusedRowHandle, "EvdaTraSD", false);
            }
        }

        /// <summary>
        /// Lazily creates the shared list; a form added here is picked up by the next instance
        /// constructed.
        /// </summary>
        public static void AddForm(allerelM1M2OnTradeSettingsForm form)
        {
            if (Forms == null)
                Forms = new List<allerelM1M2OnTradeSettingsForm>();
            Forms.Add(form);
        }

        /// <summary>
        /// Saves every modified tab first, then recalculates the daily plan for the form's report
        /// date and supervisor. An error in either step shows an error box and stops before the
        /// success message.
        /// </summary>
        void AllerelUIControl_SaveForPDAClick(object sender, XtraTabPage selectedPage)
        {
            bool saved = true;
            try
            {
                foreach (Object tab in tabManager.TabPages)
                {
                    if (tab is BaseTab)
                    {
                        BaseTab t = (BaseTab)tab;
                        // Each modified tab is saved; a failed save or an exception (which also
                        // stops the remaining tabs) keeps the daily plan from being saved.
                        if (t.DataModified && !t.SaveChanges())
                            saved = false;
                    }
                }
            }
            catch (Exception ex)
            {
                saved = false;
                Ixvonex.Reports.Common.ErrorManager.ShowErrorBox("AllerelUIControl_SaveForPDAClick: " + ex.Message);
            }

            if (!saved)
                return;

            // The settings form's report date and supervisor id select which daily plan is
            // recalculated.
            DateTime date = setForm.ReportDate;
            int svId = setForm.SupervisorId;

            try
            {
                Ixvonex.Reports.allerelM1M2OnTrade.DataAccess.DataAccessProvider.SaveDailyPlan(date, svId);
            }
            catch (Exception ex)
            {
                Ixvonex.Reports.Common.ErrorManager.ShowErrorBox(ex.Message);
                return;
            }

            // This message shows only when every step above succeeded.
            DevExpress.XtraEditors.XtraMessageBox.Show("Данные успешно сохранены");
        }

    }
}
