/*
 * Sets up a report control whose tabs are built from a settings form. On load it takes the most
 * recently registered SettingsForm from a static list and builds the sheets from its parameter
 * list. It then walks each BaseTab to size grids, attach display and style handlers, and fill a
 * tab-picker combo box. Views that received handlers are kept in per-sheet dictionaries, so
 * Refresh and a confirmed settings dialog can detach them before adjusting the tabs again.
 * Analysis tabs bold codes gathered from the worst-TT tab into a shared list, which the style
 * handler reads when cells are painted. Save prompts guard closing a tab and opening the settings
 * when editable tabs hold changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.ConfigXmlParser;
using Ixvonex.Reports.ConfigXmlParser.GridExtension;
using Ixvonex.Reports.ConfigXmlParser.Model;
using EVDATRA.Reports.M1M2.Properties;
using Ixvonex.Reports.BaseReportControl.Utility;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors;
using Ixvonex.Reports.BaseReportControl.WinForms;
using EVDATRA.Reports.M1M2;

namespace CyvaLia
{
    public partial class AllerelUIControl : BaseReportUserControl
    {
        /// <summary>
        /// Static, so it points at the most recently constructed instance; each new control
        /// overwrites it.
        /// </summary>
        public static AllerelUIControl ReportControl;

        /// <summary>
        /// Shared by all instances: AddForm appends, GetForm takes the last entry, and
        /// OnControlRemoved drops this instance's form. It stays null until the first AddForm.
        /// </summary>
        private static List<SettingsForm> forms;        
        /// <summary>
        /// The form this instance took in its Load handler; it stays null if none was registered,
        /// and then the settings button does nothing.
        /// </summary>
        private SettingsForm setForm;        
        /// <summary>
        /// Set by AttachCellMergeEvent; callers clear it and unsubscribe the merge handler before
        /// attaching again, so the old view stops merging by RowNum.
        /// </summary>
        private BandedGridView viewWithMergedCells; // представление с объединенными строками, для которого надо переопределить события

        public AllerelUIControl(int reportId)
            : base(reportId)
        {
            InitializeComponent();
            PrintingMarginOffest = 60;
            // Load does the real setup, and only when a form was registered through AddForm before
            // the control loads.
            Load += AllerelUIControl_Load;
            RefreshClick += AllerelUIControl_RefreshClick;
            SettingsFormClick += AllerelUIControl_SettingsFormClick;
            MenuCloseClick += AllerelUIControl_CloseClick;
            
            ReportControl = this;
        }

        /// <summary>
        /// Codes from the 'Код ТТ' column of the M2WorstTT tab, refilled by AdjustM2WorstsTab and
        /// read by AnalysisPage_RowCellStyle; empty until that tab is adjusted.
        /// </summary>
        private List<long> worstTT = new List<long>(); //лист ТторсТТ

        /// <summary>
        /// Views that got the analysis handlers, keyed by sheet id, so they can be unsubscribed
        /// later; Dictionary.Add throws if the same id is registered twice without removal.
        /// </summary>
        private Dictionary<Guid, BandedGridView> m1AnViews = new Dictionary<Guid, BandedGridView>(); // для отслеживания событий
        private Dictionary<Guid, BandedGridView> m1DaViews = new Dictionary<Guid, BandedGridView>(); // (при смене формы настроек)

        #region Public

        private BaseTab M2WorstTab
        {
            // First BaseTab whose sheet id is M2WorstTT, or null when there is none.
            get { return TabControl.TabPages.OfType<BaseTab>().FirstOrDefault(t => t.SheetStructure.Id == Constants.M2WorstTT); }
        }

        /// <summary>
        /// Only editable tabs count: a modified read-only tab does not make this true.
        /// </summary>
        public bool HasUnsavedData()
        {
            foreach (var tabPage in tabManager.TabPages)
            {
                if (tabPage is BaseTab)
                {
                    var tab = tabPage as BaseTab;
                    if (tab.DataModified && tab.SheetSettings.TableDataType == TableType.Editabled)
                        return true;
                }
            }
            return false;
        }

        public bool IsNeedFitTabToOnePage()
        {
            // Always true; PopulateAdditionalPages and RefreshClick hand this method to tabs as
            // their fit-to-page callback.
            return true;
        }

        /// <summary>
        /// Keeps going after a failed save so the other tabs are still saved, and returns false if
        /// any SaveChanges failed.
        /// </summary>
        public bool SaveUnsavedData()
        {
            bool res = true;
            foreach (var tabPage in tabManager.TabPages)
            {
                if (tabPage is BaseTab)
                {
                    var tab = tabPage as BaseTab;
                    if (tab.DataModified && tab.SheetSettings.TableDataType == TableType.Editabled)
                    {
                        if (!tab.SaveChanges())
                        {
                            res = false;
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Must be called before the control loads so Load can pick up the form; the list is
        /// created lazily and accepts duplicates.
        /// </summary>
        public static void AddForm(SettingsForm form)
        {
            if (forms == null) forms = new List<SettingsForm>();
            forms.Add(form);
        }

        #endregion

        #region Protected

        /// <summary>
        /// Fires on removal of any child control; List.Remove simply returns false when setForm is
        /// null or no longer in the list.
        /// </summary>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            if (forms != null)
                forms.Remove(setForm);
            base.OnControlRemoved(e);
        }

        #endregion

        #region Private

        //для устранения дублирования кода, по факту функции 3х нижестоящих методов схожи
        private void AdjustM1AnalyzisTab( BaseTab baseTabPage)
        {
            // A tab without grids is left untouched, with no registration and no Refresh.
            if (baseTabPage.Length <= 0)
                return;
            
            {
                var gridControl0 = baseTabPage.GetGrid(0);
                var rows = ((DataTable)gridControl0.GridControl.DataSource).Rows.Count;
                // The first grid's maximum height grows with its rows, e.g. 10 rows give 10*20+80
                // = 280 pixels, and its width is capped at 740.
                var height = rows * 20 + 80;
                gridControl0.MaximumSize = new Size(740, height);

                if (baseTabPage.Length > 1)
                {
                    var gridControl1 = baseTabPage.GetGrid(1);
                    rows = ((DataTable)gridControl1.GridControl.DataSource).Rows.Count;
                    // The second grid is pinned to one height by setting Height, MinimumSize and
                    // MaximumSize alike; 5 rows give 5*20+320 = 420. A width of 0 leaves the width
                    // unconstrained.
                    height = rows * 20 + 320;
                    gridControl1.Height = height;
                    gridControl1.MinimumSize = new Size(0, height);
                    gridControl1.MaximumSize = new Size(0, height);

                    // The cast throws InvalidCastException if this grid's default view is not a
                    // GroupBandedView.
                    var viewWithMergedRows = (GroupBandedView)gridControl1.GridControl.DefaultView; // для объединения нескольких строк в одну


                    RepositoryItemMemoEdit memoEdit = new RepositoryItemMemoEdit();
                    memoEdit.BeginInit(); // репозиторий автоматически перенесёт текст, если столбец слишком мал
                    gridControl1.GridControl.RepositoryItems.Add(memoEdit);
                    memoEdit.EndInit();

                    // Hidden columns are skipped even when they carry one of these field names.
                    for (int column = 0; column < viewWithMergedRows.Columns.Count; column++)
                    {
                        var col = viewWithMergedRows.Columns[column];
                        if (col.Visible)
                        {
                            if (col.FieldName.Equals("ФактимяТТ") || col.FieldName.Equals("ФактадресТТ"))
                                col.ColumnEdit = memoEdit;
                        }
                    }

                    // настройка отображения чисел/процентов
                    viewWithMergedRows.CustomColumnDisplayText -= viewWithMergedRows.GroupBandedView_CustomColumnDisplayText;
                    // The view's built-in display-text handler is removed just before this line,
                    // so only AnalysisPage_CustomColumnDisplayText formats these cells.
                    viewWithMergedRows.CustomColumnDisplayText += AnalysisPage_CustomColumnDisplayText; //настройка отображения чисел/процентов                
                    viewWithMergedRows.RowCellStyle += AnalysisPage_RowCellStyle; // выделение жирным ТТ из анализа by worst
                    // Registration lets RefreshClick and the settings dialog detach both handlers;
                    // the refresh path removes the entry before calling this method again.
                    m1AnViews.Add(baseTabPage.SheetStructure.Id, viewWithMergedRows);
                }

            }
            // Runs whether the tab has one grid or two.
            baseTabPage.Refresh();
        }

        //(дневник) метод для установки параметров, которые нельзя указать в конфиге
        private void AdjustM1DailikTab( BaseTab baseTabPage)
        {
            // Same empty-tab guard as the analysis tab: no grids means no changes and no
            // registration.
            if (baseTabPage.Length <= 0) 
                return;

            {
                var gridControl = baseTabPage.GetGrid(0);
                var rows = ((DataTable)gridControl.GridControl.DataSource).Rows.Count;
                // Height, minimum and maximum are set to one value, e.g. 3 rows give 3*20+435 =
                // 495 pixels.
                var height = rows * 20 + 435;
                gridControl.Height = height;
                gridControl.MinimumSize = new Size(0, height);
                gridControl.MaximumSize = new Size(0, height);

                var gridView = (BandedGridView)gridControl.GridControl.DefaultView; 

                // для объединения нескольких строк в одну, репозиторий автоматически перенесёт текст, если столбец слишком мал
                RepositoryItemMemoEdit memoEdit = new RepositoryItemMemoEdit();
                memoEdit.BeginInit();
                gridControl.GridControl.RepositoryItems.Add(memoEdit);
                memoEdit.EndInit();

                for (int column = 0; column < gridView.Columns.Count; column++)
                {
                    var col = gridView.Columns[column];
                    if (col.Visible)
                    {
                        if (col.FieldName.Equals("Название") || col.FieldName.Equals("Адрес"))
                            col.ColumnEdit = memoEdit;
                    }
                }

                // Grid lines are black both in print appearance and on screen.
                gridView.AppearancePrint.Lines.BackColor = Color.Black; // для печати рекомендуют использовать app.print
                gridView.AppearancePrint.Lines.BackColor2 = Color.Black;

                gridView.Appearance.HorzLine.BackColor = Color.Black;
                gridView.Appearance.HorzLine.BackColor2 = Color.Black;
                gridView.Appearance.VertLine.BackColor = Color.Black;
                gridView.Appearance.VertLine.BackColor2 = Color.Black;

                // настройка отображения чисел/цифр
                gridView.CustomColumnDisplayText += DailikPage_CustomColumnDisplayText;
                gridView.RowCellStyle += DailikPage_RowCellStyle;

                DataTable dt = (DataTable)gridControl.GridControl.DataSource;
                const string col1 = "KPI_Percent_1";
                const string col2 = "KPI_Percent_2";
               
                 // Band captions come from the first data row. A KPI_Percent_1 value such as "A_B"
                 // puts "A" on the band over field "43" and "B" on its parent band, so the value
                 // must contain an underscore.
                 if (dt.Columns.Contains(col1) && dt.Columns.Contains(col2) && dt.Rows.Count>0)
                 {
                     var col4Visit = gridView.Columns.Cast<BandedGridColumn>().Where(c=>c.FieldName=="43").FirstOrDefault();
                     if (col4Visit != null)
                     {
                         var data = dt.Rows[0][col1].ToString().Split('_');
                         col4Visit.OwnerBand.Caption = data[0];
                         col4Visit.OwnerBand.ParentBand.Caption = data[1];
                     }

                     var col5Visit = gridView.Columns.Cast<BandedGridColumn>().Where(c => c.FieldName == "44").FirstOrDefault();
                     if (col5Visit != null)
                     {
                         var data = dt.Rows[0][col2].ToString().Split('_');
                         col5Visit.OwnerBand.Caption = data[0];
                         col5Visit.OwnerBand.ParentBand.Caption = data[1];
                     }
                    
                 }

                // Registered so RefreshClick can detach both daily handlers before adjusting the
                // tab again.
                m1DaViews.Add(baseTabPage.SheetStructure.Id, gridView);
            }
            baseTabPage.Refresh();
        }

        private void AdjustM2WorstsTab( BaseTab baseTabPage)
        {
            // A tab without grids leaves worstTT as it was.
            if (baseTabPage.Length <= 0) 
                return;

            { // выборка кодов ТТ для подсветки

                var gridControl = baseTabPage.GetGrid(0).GridControl;
                var view = (GroupBandedView)gridControl.DefaultView;
                // With the built-in display-text handler removed, this grid shows default
                // formatting.
                view.CustomColumnDisplayText -= view.GroupBandedView_CustomColumnDisplayText;

                // выбираем данные о ТторсТТ
                worstTT.Clear();
                // Clear followed by AddRange replaces the codes on every call, so a refresh picks
                // up the current rows of the table.
                worstTT.AddRange(((DataTable)gridControl.DataSource).AsEnumerable().Select(r => ConvertEx.ToLongInt(r["Код ТТ"])));
            }
        }

        private void AdjustM2RaitingTab( BaseTab baseTab)
        {
            if (baseTab.Length <= 0)
                return;

            // Looks for the setting whose SQL parameter name equals Resources.DateSql; without it
            // the chart title stays as it is.
            var param = baseTab.SheetSettings.FirstOrDefault(s => s.SqlParamName.Equals(Resources.DateSql));
            if (param == null)
                return;

            // The first chart title is used as a format pattern, e.g. "Rating on {0}" becomes
            // "Rating on " followed by the parameter's display value; once filled, it has no
            // placeholder left to replace.
            baseTab.GetGrid(0).ChartControl.Titles[0].Text = String.Format(baseTab.GetGrid(0).ChartControl.Titles[0].Text, param.DisplayValue);
        }

        private void AdjustTabForScrolls( BaseTab baseTabPage)
        {
            // The widest fixed-width grid sets the scroll area. Two grids whose visible columns
            // sum to 900 and 1200 give maxWidth 1200 and a minimum scroll width of 1204. If every
            // grid uses ColumnAutoWidth, maxWidth stays 0 and scrolling is not changed.
            int maxWidth = 0;
            for (int i = 0; i < baseTabPage.Length; i++)
            {
                var gridView = (GridView)baseTabPage.GetGrid(i).GridControl.DefaultView;
                if (!gridView.OptionsView.ColumnAutoWidth)
                {
                    int width = 0;
                    foreach (GridColumn column in gridView.VisibleColumns)
                    {
                        width += column.Width;
                    }

                    if (width > maxWidth)
                        maxWidth = width;
                }
            }

            if (maxWidth > 0)
            {
                baseTabPage.AutoScroll = true;
                
                baseTabPage.AutoScrollMinSize = new Size(maxWidth + 4, 0); // 4 - подобранное значени, чтобы убрать горизонт. скрола
            }
        }

        /// <summary>
        /// Only the first M2Personal tab is used, and only when it shows exactly one grid;
        /// otherwise no merge handler is attached.
        /// </summary>
        private void AttachCellMergeEvent()
        {
            // работаем с объединёнными ячейками в первой закладке. определяем, есть ли эта закладка
            var m2TT = tabManager.TabPages.Where(page => page is BaseTab && ((BaseTab)page).SheetStructure.Id == Constants.M2Personal).ToArray(); //  данные о ТТ

            if (m2TT.Length == 0)
                return;

            var tab = (BaseTab)m2TT[0];
            if (tab.Length == 1)    // обработка вариантов, когда показываем несколько гридов
            {
                viewWithMergedCells = (BandedGridView)tab.GetGrid(0).GridControl.DefaultView;
                viewWithMergedCells.CellMerge += PersonalPage_CellMerge; 
                viewWithMergedCells.RefreshData(); // не работает при изменении колонок, поэтому обновляем при смене ТТ
            }
        }

        /// <summary>
        /// When RowNum differs, marking the event handled blocks the merge. When it matches,
        /// Handled stays false and the grid's default merge logic makes the decision.
        /// </summary>
        void PersonalPage_CellMerge(object sender, CellMergeEventArgs e)
        {
            var view = (BandedGridView)sender;

            DataRow row1 = view.GetDataRow(e.RowHandle1);
            DataRow row2 = view.GetDataRow(e.RowHandle2);

            var merge = row1["RowNum"].Equals(row2["RowNum"]);
            e.Merge = merge;
            e.Handled = !merge;
        }

        private void AnalysisPage_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            var view = (BandedGridView)sender;
            
            // A row counts as a summary row when its ФактимяТТ value begins with this prefix; the
            // two later formatting rules apply only to such rows.
            bool replace = view.GetListSourceRowCellValue(e.ListSourceRowIndex, "ФактимяТТ").ToString().StartsWith("Итого по маршруту");
            bool hasValue = (e.Value != null && !string.IsNullOrEmpty(e.Value.ToString()));

            // Percent format applies past absolute index 9, except the visit-count and Action_
            // columns. On a summary row, 12.5 shows as 12.50% with the current culture's decimal
            // separator, and an empty value as 0.00%.
            bool percentColumn = e.Column.AbsoluteIndex > 9 && // нельзя юзать catch индексов колонок, т.к. он будет меняться в завис. от структуры
                                 !e.Column.FieldName.EndsWith(".Фактзапоследние4недели.Кол-вовизитов") &&
                                 !e.Column.FieldName.StartsWith("Action_");

            if ( replace && percentColumn )
            {
                if (hasValue)
                {
                    e.DisplayText = string.Format("{0:N2}%", e.Value);
                }
                else
                {
                    e.DisplayText = "0.00%";
                }
            }

            // The && binds tighter than ||, so on summary rows non-empty cells up to index 6 other
            // than ФактимяТТ are blanked, and ХО.ХО columns are blanked whether or not they hold a
            // value.
            if ( replace && (hasValue && e.Column.AbsoluteIndex <= 6 && !e.Column.FieldName.Equals("ФактимяТТ") ||
                 e.Column.FieldName.StartsWith("ХО.ХО")))
            {
                e.DisplayText = string.Empty; // убираем номера столбцов для объединенных ячеек
            }
            
            // This check ignores the summary flag, so the column shows no text on any row.
            if ( e.Column.FieldName.Equals("Комментарии")) //затираем значения колонки "Комментарии", при выводе нелепых итогов
            {
                e.DisplayText = string.Empty;
            }
        }

        private void DailikPage_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Columns whose names are not numbers keep their normal text.
            if (!IsColorColumn(e.Column))
                return;

            var gridView = (BandedGridView)sender;
            var dataControl = gridView.GridControl;
            var dataSource = ((DataTable)dataControl.DataSource);
            // ListSourceRowIndex indexes the DataTable rows directly. A null cell is written back
            // as 1 before the text is blanked, so the style handler later finds a value.
            DataRow dataRow = dataSource.Rows[e.ListSourceRowIndex];
            if (dataRow.IsNull(e.Column.FieldName))
                dataRow[e.Column.FieldName] = 1;

            e.DisplayText = "";
        }

        private void DailikPage_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (!IsColorColumn(e.Column))
                return;

            var gridView = (BandedGridView)sender;
            var dataControl = gridView.GridControl;
            var dataSource = ((DataTable)dataControl.DataSource);

            // RowCellStyle supplies a view row handle, so it is mapped to the data source index
            // first; with sorting or grouping the two differ.
            DataRow dataRow = dataSource.Rows[gridView.GetDataSourceRowIndex(e.RowHandle)];
            if (dataRow.IsNull(e.Column.FieldName))
                dataRow[e.Column.FieldName] = 1;

            // Field<int> needs the column to hold Int32 values. Any positive value shades the
            // cell, including a null that was just replaced by 1.
            if (dataRow.Field<int>(e.Column.FieldName) > 0)
            {
                e.Appearance.BackColor = Color.Gainsboro;
                e.Appearance.BackColor2 = Color.Gainsboro; // затеняем ячейку
            }
        }

        private void AnalysisPage_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Only the КодТТ column is styled. Because worstTT is read at paint time, the bold
            // cells follow the latest AdjustM2WorstsTab run.
            const string name = "КодТТ";
            if (e.Column.FieldName != name)
                return;

            var val = ConvertEx.ToLongInt(((CustomRowCellEventArgs)e).CellValue);
            if (worstTT.Contains(val))
                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
        }

        private void CustomSettings()
        {
            // Called only from Load, so the selection handler is subscribed once; the settings
            // path refills the items through FillComboBox instead.
            cmbTab.Visible = true;
            lblTab.Visible = true;
            cmbTab.SelectedIndexChanged += SelectedIndexChanged;
            FillComboBox();
        }

        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting the Resources.All text leaves the current tab selected; any other item
            // carries its XtraTabPage in Id and switches to it.
            if (!cmbTab.Text.Equals(Resources.All))
            {
                tabManager.SelectedTabPage = (XtraTabPage)((ComboBoxItem)cmbTab.SelectedItem).Id;
            }
        }

        private void FillComboBox()
        {
            cmbTab.Properties.Items.Clear();
            // The tab pages are copied into a list first, and the first item's text is then
            // preselected.
            var list = new List<XtraTabPage>(tabManager.TabPages);
            foreach (var item in list)
            {
                cmbTab.Properties.Items.Add(new ComboBoxItem { Id = item, Text = item.Text});
            }
           
            try
            {
                // Items[0] on an empty list throws ArgumentOutOfRangeException, which this catch
                // handles.
                cmbTab.Text = ((ComboBoxItem)cmbTab.Properties.Items[0]).Text;
            }
            catch (ArgumentOutOfRangeException)
            { }
        }

        private SettingsForm GetForm()
        {
            // The most recently added form wins; null when the list is missing or empty, and then
            // Load skips all setup.
            if (forms != null && forms.Count > 0)
            {
                return forms[forms.Count - 1];
            }

            return null;
        }
        
        private void PopulateAdditionalPages() //метод, где детализируются отдельные вкладки
        {
            // Each BaseTab goes to at most one adjuster, tried in this order: ids in
            // setForm.M1AnTabs, ids in M1DaTabs, then the worst-TT and rating constants. Every
            // BaseTab then gets scroll sizing and the fit-to-page callback. Needs setForm, which
            // Load assigns first.
            for (var index = 0; index < tabManager.TabPages.Count; index++)
            {
                BaseTab baseTabPage;
                if ((baseTabPage = tabManager.TabPages[index] as BaseTab) != null)
                {
                    if (setForm.M1AnTabs.IndexOf(baseTabPage.SheetStructure.Id) > -1)
                    {
                        AdjustM1AnalyzisTab(baseTabPage);                       
                    }
                    else if (setForm.M1DaTabs.IndexOf(baseTabPage.SheetStructure.Id) > -1)
                    {
                        AdjustM1DailikTab(baseTabPage);
                    }
                    else if (baseTabPage.SheetStructure.Id == Constants.M2WorstTT)
                    {
                        AdjustM2WorstsTab(baseTabPage);
                    }
                    else if (baseTabPage.SheetStructure.Id == Constants.M2Raiting)
                    {
                        AdjustM2RaitingTab(baseTabPage);
                    }

                    AdjustTabForScrolls(baseTabPage);

                    // A method group is assigned, so the tab asks IsNeedFitTabToOnePage each time
                    // it needs the answer.
                    baseTabPage.IsNeedFitToPage = IsNeedFitTabToOnePage;
                    baseTabPage.AlwaysScrollActiveControlIntoView = false;
                }
            }
        }

        private bool AllerelUIControl_CloseClick(object sender, XtraTabPage selectedPage)
        {
            // Returning false keeps the tab open, either on Cancel or when Yes was chosen but the
            // save failed. Answering No, or a tab with no editable changes, lets it close.
            if (selectedPage is BaseTab)
            {
                var tab = selectedPage as BaseTab;
                if (tab.DataModified && tab.SheetSettings.TableDataType == TableType.Editabled)
                {
                    var dr = XtraMessageBox.Show(Resources.SaveData, Resources.DataNotSaved, MessageBoxButtons.YesNoCancel);
                    if (dr == DialogResult.Yes)
                    {
                        if (tab.SaveChanges())
                        {
                            XtraMessageBox.Show(Resources.DataSaved);
                        }
                        else
                            return false;
                    }
                    else if (dr == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private void AllerelUIControl_Load(object sender, EventArgs e)
        {
            // The order matters. UpdateSheets builds the tabs, PopulateAdditionalPages adjusts
            // them using setForm, AttachCellMergeEvent looks for the new M2Personal tab, and
            // CustomSettings fills the combo from the final tab list.
            if (GetForm() != null)
            {
                setForm = GetForm();
                setForm.SetParent(this);
                off_reports = true;
                UpdateSheets(setForm.SheetParamsList);
                PopulateAdditionalPages();
                AttachCellMergeEvent();
                CustomSettings();
            }
        }

        private void AllerelUIControl_RefreshClick(object sender, XtraTabPage selectedpage)
        {
            // Only BaseTab pages get the tab-specific adjustments.
            var tab = selectedpage as BaseTab;
            if (tab == null)
                return;

            if (tab.SheetStructure.Id == Constants.M2Personal)
            {
                // The merge handler is detached before AttachCellMergeEvent subscribes again, so
                // the view does not get it twice.
                if (viewWithMergedCells != null) //  обновление информации о объединенных ячейках
                {
                    viewWithMergedCells.CellMerge -= PersonalPage_CellMerge;
                    viewWithMergedCells = null;
                }

                AttachCellMergeEvent();
            }
            else if (tab.SheetStructure.Id == Constants.M2WorstTT)
            {
                AdjustM2WorstsTab(tab);
            }
            else if (tab.SheetStructure.Id == Constants.M2Raiting)
            {
                AdjustM2RaitingTab(tab);
            }

            //в этом случае, поведение 2х гридов отличается, и лучше проинициализировать 1 из них
            
            if (m1AnViews.ContainsKey(tab.SheetStructure.Id)) 
            {
                // Both handlers are detached and the entry is removed before AdjustM1AnalyzisTab
                // registers the view again, because Add would throw for an id that is still
                // present.
                m1AnViews[tab.SheetStructure.Id].CustomColumnDisplayText -= AnalysisPage_CustomColumnDisplayText; 
                m1AnViews[tab.SheetStructure.Id].RowCellStyle -= AnalysisPage_RowCellStyle;
                m1AnViews.Remove(tab.SheetStructure.Id); //повтор RefreshClick обращался к несуществующему обработчику

                AdjustM1AnalyzisTab(tab);
            }

            if (m1DaViews.ContainsKey(tab.SheetStructure.Id))
            {
                // Same detach, remove and re-adjust sequence for the daily views.
                m1DaViews[tab.SheetStructure.Id].CustomColumnDisplayText -= DailikPage_CustomColumnDisplayText;
                m1DaViews[tab.SheetStructure.Id].RowCellStyle -= DailikPage_RowCellStyle;
                m1DaViews.Remove(tab.SheetStructure.Id);

                AdjustM1DailikTab(tab);
            }

            // Scroll width and fit-to-page are reapplied to any BaseTab, whatever its sheet id.
            AdjustTabForScrolls(tab);
            tab.IsNeedFitToPage = IsNeedFitTabToOnePage;
        }

        private void AllerelUIControl_SettingsFormClick(object sender, XtraTabPage selectedPage)
        {
            bool showForm = true;
            // After Yes, the confirmation appears only when every save succeeded; the settings
            // form opens afterwards unless showForm was cleared.
            if (HasUnsavedData())
            {
                var dr = XtraMessageBox.Show(Resources.SaveBeforeModifySettings, Resources.DataNotSaved, MessageBoxButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    // The edits of this instance are saved.
                    if (SaveUnsavedData())
                        XtraMessageBox.Show(Resources.DataSaved);
                }
                if (dr == DialogResult.Cancel)
                {
                    showForm = false;
                }
            }

            if (showForm && setForm != null)
            {
                // Rebuilding happens only after OK. Tracked views lose their handlers and the
                // dictionaries are emptied, then Load's steps are repeated. FillComboBox is used
                // instead of CustomSettings so the selection handler is not subscribed a second
                // time.
                if (setForm.ShowDialog() == DialogResult.OK)
                {
                    //сброс таблиц, с указанием обработчиков
                    if (viewWithMergedCells != null) //  обновление информации о объединенных ячейках
                    {
                        viewWithMergedCells.CellMerge -= PersonalPage_CellMerge;
                        viewWithMergedCells = null;
                    }

                    foreach (var pair in m1AnViews)
                    {
                        pair.Value.CustomColumnDisplayText -= AnalysisPage_CustomColumnDisplayText;
                        pair.Value.RowCellStyle -= AnalysisPage_RowCellStyle;
                    }
                    m1AnViews.Clear();

                    foreach (var pair in m1DaViews)
                    {
                        pair.Value.CustomColumnDisplayText -= AnalysisPage_CustomColumnDisplayText;
                    }
                    m1DaViews.Clear();

                    //обновляем параметры и инициализируем обработчикии
                    UpdateSheets(setForm.SheetParamsList);
                    PopulateAdditionalPages();
                    AttachCellMergeEvent();
                    FillComboBox();
                }
            }
        }
        
       
        /// <summary>
        /// A color column is one whose field name parses as an Int32, such as "43" or "44"; names
        /// containing letters do not count.
        /// </summary>
        private static bool IsColorColumn(DevExpress.XtraGrid.Columns.GridColumn column)
        {
            int val;
            return Int32.TryParse(column.FieldName, out val);
        }
        #endregion
    }
}
