/*
 * Builds and manages one report sheet as a tab page: it turns the sheet's table definitions and
 * parameter settings into grids, and prints, exports or saves them. UpdateData clears the page and
 * expands tables whose query parameters match numbered settings into clones. It fetches each
 * table's data through BaseTable.GetDataSource and adds one BaseGridControl per returned
 * DataTable, grouped into inner tab pages when tables carry different TabIndex values, then the
 * header grid of parameters. The _grids list and IdGridColection are filled together and read by
 * the selection, modification, saving and export members. PrepareCompositeLink restyles the header
 * grid for print, builds a CompositeLink and restores the on-screen layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Ixvonex.Reports.BaseReportControl.EditForm;
using Ixvonex.Reports.BaseReportControl.PrintPreview;
using Ixvonex.Reports.ConfigXmlParser.Model;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.DataAccess.DataWrapper;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Buttons;
using System.Data;
using DevExpress.XtraGrid.Views.Layout;
using GridView = DevExpress.XtraGrid.Views.Grid.GridView;
using Ixvonex.Reports.BaseReportControl.Utility;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DevExpress.XtraGrid.Views.BandedGrid;
using Ixvonex.Reports.Common;
using System.Data.SqlClient;
using DevExpress.XtraPrinting.Export.Xls;

namespace Ixvonex.Reports.BaseReportControl
{
    public class BaseTab : XtraTabPage, IPrint
    {
        /// <summary>
        /// Глобальные настройки для страниц
        /// </summary>
        public GetBoolean IsNeedFitToPage = null;

        /// <summary>
        /// Copied into each BaseGridControl when UpdateData creates it, and picks the larger group
        /// row font in ApplyPrintStyles; changing it affects existing grids only after the next
        /// rebuild.
        /// </summary>
        private bool _offReports;

        /// <summary>
        /// Created through TabOperationHelper.CreateSettingSection by reference;
        /// PrepareCompositeLink and ApplyPrintStyles assume it and its view already exist, so
        /// export needs a finished UpdateData first.
        /// </summary>
        private GridControl _headerGrid;
        private GridView _headerGridView;

        /// <summary>
        /// Коллекция типа - "ID View/часть SQL",
        /// по которой она была сформирована. Нужна
        /// в дальнейшем для редактирования.
        /// </summary>
        public Dictionary<GridView, Guid> IdGridColection
        {
            get { return idGridColection; }
        }

        /// <summary>
        /// Keyed by view, so a table whose query returns several DataTables gets several entries
        /// sharing one Id.
        /// </summary>
        private Dictionary<GridView, Guid> idGridColection = new Dictionary<GridView, Guid>();
        public delegate bool GetBoolean();

        /// <summary>
        /// Filled in reverse table order because UpdateData walks tables from last to first;
        /// GetGrid maps indexes back to table order.
        /// </summary>
        private readonly List<BaseGridControl> _grids = new List<BaseGridControl>();

        /// <summary>
        /// Only stores the structure and settings; grids are built later, when the page gets a
        /// parent.
        /// </summary>
        public BaseTab(Tab tab, SheetParamCollection setting)
        {
            SheetSettings = setting;
            SheetStructure = tab;
            ParentChanged += CustomTab_ParentChanged;
        }

        /// <summary>
        /// True when every grid is read only, and also when the page has no grids.
        /// </summary>
        internal bool IsReadOnlyReport
        {
            get
            {
                foreach (BaseGridControl grid in _grids)
                {
                    if (!grid.IsReadOnlyTable)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Passed to TabOperationHelper.SetMargins each time PrepareCompositeLink builds a
        /// document.
        /// </summary>
        internal int PrintingMarginOffest { get; set; }

        public SheetParamCollection SheetSettings { get; set; }

        public Tab SheetStructure { get; set; }

        public int Length
        {
            get
            {
                return _grids.Count;
            }
        }

        /// <summary>
        /// The getter has side effects: for each grid it posts the active editor and toggles
        /// Enabled before reading row states, so a value still being edited can count. It returns
        /// true at the first row that is Added, Modified or Deleted, and expects each view's
        /// DataSource to be a DataView.
        /// </summary>
        public bool DataModified
        {
            get
            {
                foreach (var g in _grids)
                {
                    g.DefaultView.PostEditor();
                    g.Enabled = false;
                    g.Enabled = true;
                    foreach (DataRow row in ((DataView)g.DefaultView.DataSource).Table.Rows)
                    {
                        if (row.RowState != DataRowState.Unchanged)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Reads true only when every grid allows multi-select; the setter changes only the grids
        /// that exist now, not ones created by a later UpdateData.
        /// </summary>
        public bool AllowMultiSelect
        {
            get
            {
                foreach (BaseGridControl grid in _grids)
                {
                    if (!((GridView)grid.DefaultView).OptionsSelection.MultiSelect)
                    {
                        return false;
                    }
                }
                return true;
            }
            set
            {
                foreach (BaseGridControl grid in _grids)
                {
                    ((GridView)grid.DefaultView).OptionsSelection.MultiSelect = value;
                }
            }
        }

        /// <summary>
        /// Same all-grids rule as AllowMultiSelect, applied to focused-cell highlighting.
        /// </summary>
        public bool EnableAppearenceFocusedCell
        {
            get
            {
                foreach (BaseGridControl grid in _grids)
                {
                    if (!((GridView)grid.DefaultView).OptionsSelection.EnableAppearanceFocusedCell)
                    {
                        return false;
                    }
                }
                return true;
            }
            set
            {
                foreach (BaseGridControl grid in _grids)
                {
                    ((GridView)grid.DefaultView).OptionsSelection.EnableAppearanceFocusedCell = value;
                }
            }
        }

        public bool IsOffReport
        {
            get { return _offReports; }
            set { _offReports = value; }
        }

        /// <summary>
        /// Runs on every parent change, so moving the page to another container rebuilds its grids
        /// and reruns its queries.
        /// </summary>
        private void CustomTab_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                UpdateData();

                AutoScroll = true;
            }
        }

        /// <summary>
        /// Best-fits the header columns on every repaint, which also undoes widths left from print
        /// styling.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_headerGridView != null)
                _headerGridView.BestFitColumns();
        }

        internal void UpdateData()
        {
            UpdateData(SheetSettings);
        }

        /// <summary>
        /// Rebuilds the whole page from scratch; the settings passed in replace SheetSettings only
        /// when the structure and settings are both present.
        /// </summary>
        internal void UpdateData(SheetParamCollection settings)
        {
            // With no structure or no settings the method returns before clearing, so the previous
            // grids stay on screen.
            if (SheetStructure == null || settings == null) return;
            Text = SheetStructure.Header;
            Tag = SheetStructure.Order;
            SheetSettings = settings;
            // Clearing also detaches the header grid; it is added back after the table grids
            // further down.
            Controls.Clear();
            _grids.Clear();

            // Only neighbouring tables are compared: TabIndex values 1, 1, 2 or 1, 2, 1 both
            // switch on the inner tab control, while 1, 1, 1 keeps grids directly on this page.
            bool mhd = false;
            XtraTabControl tbContainer = null;
            for (int i = 1; i < SheetStructure.Tables.Length; i++)
            {
                if (SheetStructure.Tables[i - 1].TabIndex != SheetStructure.Tables[i].TabIndex)
                {
                    mhd = true;
                    tbContainer = new XtraTabControl { Dock = DockStyle.Fill };
                    break;
                }
            }

            var tables = CreateDinamicalyTables(settings);

            // Main tables that pass the type filter are run through GetDataSource with the result
            // discarded and are then removed from the list, so they never get a grid of their own.
            var tablesWithLinkedQueries =
                tables.Where(
                    t => t.Mode == ShowMode.MainTable && (settings.TableDataType == TableType.All || settings.TableDataType == t.Type))
                    .ToList();

            foreach (Table t in tablesWithLinkedQueries)
            {
                BaseTable.GetDataSource(t, settings);
            }

            tables = tables.Except(tablesWithLinkedQueries).ToList();

            // Going from last to first fills _grids in reverse; GetGrid and PrepareCompositeLink
            // both rely on this order.
            for (int i = tables.Count - 1; i >= 0; --i)
            {
                var t = tables[i];
                if (settings.TableDataType != TableType.All && settings.TableDataType != t.Type)
                    continue;

                ControlCollection controlsRef;
                if (mhd)
                {
                    if (!Controls.Contains(tbContainer))
                    {
                        Controls.Add(tbContainer);
                    }
                    XtraTabPage tabPage = null;
                    foreach (XtraTabPage tab in tbContainer.TabPages)
                    {
                        // Tag holds the boxed TabIndex set below, so Equals compares the numbers.
                        if (tab.Tag.Equals(t.TabIndex))
                        {
                            tabPage = tab;
                            break;
                        }
                    }

                    if (tabPage == null)
                    {
                        tabPage = new XtraTabPage();
                        tbContainer.TabPages.Add(tabPage);

                        // The inner page caption is just the TabIndex number.
                        tabPage.Text = t.TabIndex.ToString();
                        tabPage.Tag = t.TabIndex;
                        tabPage.AutoScroll = true;
                    }

                    controlsRef = tabPage.Controls;
                }
                else
                {
                    controlsRef = Controls;
                }

                var ds = BaseTable.GetDataSource(t, settings);
                // A null or empty result gives a bold label four points larger than the page font
                // instead of a grid, and nothing is added to _grids for that table.
                if (ds == null || ds.Tables == null || ds.Tables.Count == 0)
                {
                    var font = new Font(Font.FontFamily, Font.Size + 4, FontStyle.Bold);
                    controlsRef.Add(new LabelControl
                    {
                        Text = Resource.NoData,
                        Font = font,
                        Location = new Point(30, 100)
                    });
                }
                else
                {
                    int tableIndex = 1;//хранит номер текущей таблицы (для проверки последнего бэнда)
                    bool hideHeaderOriginalValue = t.HideHeader; //хранит оригинальное значение (для проверки последнего бэнда)
                    foreach (DataTable dataTable in ds.Tables)
                    {
                        // Resetting before each DataTable keeps the forced hiding from sticking;
                        // with three DataTables the first two hide their header, the third uses
                        // the original value, and the table object ends with the original value
                        // again.
                        t.HideHeader = hideHeaderOriginalValue;
                        if (tableIndex != ds.Tables.Count) //отключает заголовок бэнда, кроме последнего показывает
                        {
                            t.HideHeader = true;
                        }
                        var gridControl = new BaseGridControl(t, dataTable) { isOffReport = _offReports };
                        _grids.Add(gridControl);
                        controlsRef.Add(gridControl);

                        IdGridColection.Add((GridView)gridControl.DefaultView, t.Id);
                        tableIndex++;
                    }
                }
            }

            //если есть header, то не должно вставлять до
            if (_headerGrid != null)
            {
                // On the first build the header grid is still null here; on later builds the
                // existing one is re-added after the table grids.
                Controls.Add(_headerGrid);
            }
            // Each call subscribes headerGridView_GroupRowCollapsing again on the view held after
            // the helper runs.
            CreateSettingSection();
            if (tbContainer != null)
            {
                // Sorting runs after all pages exist, because pages are created in the backward
                // table order.
                SortTabPages(tbContainer);
            }
        }

        /// <summary>
        /// Right and Left map to their DockStyle; every other string, null included, gives Top.
        /// </summary>
        private static DockStyle GetDockStyle(string dockStyle)
        {
            switch (dockStyle)
            {
                case "Right":
                    return DockStyle.Right;
                case "Left":
                    return DockStyle.Left;
                case "Bottom":
                    return DockStyle.Top;
                case "Top":
                    return DockStyle.Top;
                default:
                    return DockStyle.Top;
            }
        }

        /// <summary>
        /// Returns the sheet's tables with each template expanded into numbered clones. Only the
        /// first non-Code query of a table is examined. For each of its parameters, every setting
        /// named as that parameter plus digits yields a clone: with parameter Region, settings
        /// Region1 and Region12 match, but Region and RegionA do not.
        /// </summary>
        private List<Table> CreateDinamicalyTables(SheetParamCollection settings)
        {
            var tablesTemp = new List<Table>(SheetStructure.Tables);

            int generatedTablesCount = 0;
            for (int i = 0; i < SheetStructure.Tables.Length; ++i)
            {
                var t = SheetStructure.Tables[i];
                bool generated = false;
                if (t.Queries != null)
                {
                    foreach (var q in t.Queries)
                    {
                        if (q.SqlQueryType == SQLQueryType.Code) continue;

                        foreach (var p in q.Parameters)
                        {
                            foreach (var a in settings)
                            {
                                if (Regex.IsMatch(a.SqlParamName, string.Format(@"^{0}[0-9]+$", p.Name)))
                                {
                                    Table tableClone = (Table)t.Clone();

                                    foreach (var p3 in settings)
                                    {
                                        // A setting named after the numbered parameter plus
                                        // Header, such as Region1Header, supplies the clone's tab
                                        // caption.
                                        if (Regex.IsMatch(p3.SqlParamName, string.Format(@"^{0}Header$", a.SqlParamName)))
                                        {
                                            tableClone.Header = p3.Value.ToString();
                                            break;
                                        }
                                    }

                                    // In the clone, only the first non-Code query is changed, and
                                    // only its first parameter with the template name is renamed
                                    // to the numbered name, so that query later binds the numbered
                                    // setting.
                                    foreach (Query q2 in tableClone.Queries)
                                    {
                                        if (q2.SqlQueryType == SQLQueryType.Code) continue;

                                        foreach (Parameter p2 in q2.Parameters)
                                        {
                                            if (p2.Name == p.Name)
                                            {
                                                p2.Name = a.SqlParamName;
                                                break;
                                            }
                                        }
                                        break;
                                    }

                                    generated = true;
                                    // Clones are inserted at the template's position offset by the
                                    // net count of tables already added, so they stay in order
                                    // ahead of the template. The template is removed afterwards.
                                    tablesTemp.Insert(generatedTablesCount + i, tableClone);
                                    ++generatedTablesCount;
                                }
                            }
                        }
                        // Stops after the first non-Code query, so parameters of later queries
                        // never create clones.
                        break;
                    }
                    if (generated)
                    {
                        tablesTemp.Remove(t);
                        // Worked through with tables A and B where A gets two clones: A1 is
                        // inserted at 0 giving A1, A, B; A2 at 1 giving A1, A2, A, B; removing A
                        // leaves A1, A2, B with the offset at 1, so B at i = 1 is found at list
                        // index 2.
                        --generatedTablesCount;
                    }
                }
            }
            return tablesTemp;
        }

        internal static void SortTabPages(XtraTabControl tabControl)
        {
            try
            {
                // Pages with a null Tag sort last with int.MaxValue; a Tag that does not parse
                // leaves result at 0 from TryParse and sorts first. OrderBy is stable, so equal
                // numbers keep their current order.
                XtraTabPage[] sorted =
                    tabControl.TabPages.OrderBy(x =>
                    {
                        int result = int.MaxValue;
                        if (x.Tag != null)
                        {
                            int.TryParse(x.Tag.ToString(), out result);
                        }
                        return result;
                    }).ToArray();
                for (int i = 0; i < sorted.Length; ++i)
                {
                    var tab = sorted[i];
                    // Moving each page to its sorted index in turn leaves the collection in sorted
                    // order; any exception is swallowed, which can leave the pages partly
                    // reordered.
                    tabControl.TabPages.Move(i, tab);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// True when both collections have the same count and TableDataType and each incoming
        /// parameter has a same-named one here with an equal value, or both values null. Matching
        /// only checks existence, so one local entry can satisfy several incoming ones.
        /// </summary>
        internal bool CompareSettings(SheetParamCollection sheetSettings)
        {
            if (sheetSettings == null || sheetSettings.Count != SheetSettings.Count)
                return false;
            if (SheetSettings.TableDataType != sheetSettings.TableDataType)
                return false;
            foreach (var param in sheetSettings)
            {
                if (
                    !SheetSettings.Exists(
                        p =>
                            p.SqlParamName.Equals(param.SqlParamName) && (
                                p.Value != null && param.Value != null && p.Value.Equals(param.Value) ||
                                p.Value == null && param.Value == null)))
                {
                    return false;
                }
            }
            return true;
        }

        private void CheckSettings(SheetParamCollection settings)
        {
            foreach (Table t in SheetStructure.Tables)
            {
                foreach (Query q in t.Queries)
                {
                    if (q.Parameters == null || q.SqlQueryType == SQLQueryType.Code) continue;
                    foreach (var p in q.Parameters)
                    {
                        // Throws for the first parameter of a non-Code query that has neither a
                        // same-named setting nor a default value; a null settings collection
                        // throws at the first parameter found.
                        if (settings == null || (!settings.Exists(s => s.SqlParamName == p.Name) && string.IsNullOrEmpty(p.DefaultValue)))
                            throw new ArgumentNullException(p.Name, @"Can not find param for SQL query");
                    }
                }
            }
        }

        /// <summary>
        /// Создаёт панель параметров (Section)
        /// с данными параметров и дату создания отчёта
        /// </summary>
        protected internal virtual void CreateSettingSection()
        {
            // The fields go by reference so the helper can create or replace the header grid and
            // its view.
            TabOperationHelper.CreateSettingSection(this, SheetSettings, ref _headerGrid, ref _headerGridView);
            _headerGridView.GroupRowCollapsing += headerGridView_GroupRowCollapsing;
        }

        void headerGridView_GroupRowCollapsing(object sender, RowAllowEventArgs e)
        {
            // Group rows of the header collapse only when their expand and collapse buttons are
            // shown.
            e.Allow = _headerGridView.OptionsView.ShowGroupExpandCollapseButtons;
        }

        /// <summary>
        /// Экспортирует отчет в файл формата <paramref name="type"/>
        /// </summary>
        /// <param name="fName">Полный путь к файлу</param>
        /// <param name="type">Тип файла</param>
        internal void Export(string fName, ExportToType type)
        {
            // Each call builds a new document. Only PDF passes its own type; every other format
            // goes through the Xls overload, so none of them get AutoFitToPagesWidth, and only PDF
            // can be fitted to one page. An unlisted type writes nothing.
            switch (type)
            {
                case ExportToType.Html:
                    PrepareCompositeLink().PrintingSystem.ExportToHtml(fName);
                    break;
                case ExportToType.Mht:
                    PrepareCompositeLink().PrintingSystem.ExportToMht(fName);
                    break;
                case ExportToType.Pdf:
                    PrepareCompositeLink(type).PrintingSystem.ExportToPdf(fName, new PdfExportOptions { Compressed = true });
                    break;
                case ExportToType.Rtf:
                    PrepareCompositeLink().PrintingSystem.ExportToRtf(fName);
                    break;
                case ExportToType.Txt:
                    PrepareCompositeLink().PrintingSystem.ExportToText(fName);
                    break;
                case ExportToType.Xls:
                    PrepareCompositeLink().PrintingSystem.ExportToXls(fName, new XlsExportOptions
                    {
                        SheetName = SheetStructure.Header
                    });
                    break;
                case ExportToType.Xlsx:
                    PrepareCompositeLink().PrintingSystem.ExportToXlsx(fName);
                    break;
                case ExportToType.Bmp:
                    PrepareCompositeLink().PrintingSystem.ExportToImage(fName);
                    break;
                case ExportToType.Csv:
                    PrepareCompositeLink().PrintingSystem.ExportToCsv(fName);
                    break;
            }
        }

        /// <summary>
        /// Uses the Xls settings, which skip page-width fitting.
        /// </summary>
        public CompositeLink PrepareCompositeLink()
        {
            return PrepareCompositeLink(ExportToType.Xls);
        }

        public CompositeLink PrepareCompositeLink(ExportToType exportType)
        {
            // The header grid is exported to PDF into a stream that is discarded straight away;
            // only the call itself remains.
            using (var ms = new MemoryStream())
                _headerGrid.ExportToPdf(ms);

            // The header layout is saved here so that the print restyling below can be undone
            // before returning.
            using (var Lms = new MemoryStream())
            {
                _headerGridView.SaveLayoutToStream(Lms);
                Lms.Seek(0, SeekOrigin.Begin);

                var link = new CompositeLink(new PrintingSystem()) { PaperKind = PaperKind.A4Rotated };

                // Walking _grids backwards appends links in table order, since _grids holds grids
                // in reverse. Every view is cast to BandedGridView, so each grid's default view
                // must be of that type.
                for (int i = _grids.Count; i > 0; i--)
                {
                    ((BandedGridView)_grids[i - 1].DefaultView).OptionsPrint.UsePrintStyles = true;
                    ((BandedGridView)_grids[i - 1].DefaultView).AppearancePrint.BandPanel.BackColor = Color.White;
                    ((BandedGridView)_grids[i - 1].DefaultView).AppearancePrint.BandPanel.BackColor2 = Color.White;
                    ((GridViewPrintAppearances)((BandedGridView)_grids[i - 1].DefaultView).AppearancePrint).HeaderPanel.BackColor = Color.White;
                    ((GridViewPrintAppearances)((BandedGridView)_grids[i - 1].DefaultView).AppearancePrint).HeaderPanel.BackColor2 = Color.White;
                    ((GridViewPrintAppearances)((BandedGridView)_grids[i - 1].DefaultView).AppearancePrint).FooterPanel.BackColor = Color.White;
                    _grids[i - 1].AppendLinks(link.Links);
                }

                TabOperationHelper.ExportFormat(ref link);
                // The arrays are sized to the header columns; ApplyPrintStyles fills them with the
                // current widths and fonts and returns the same font array.
                var maxWidth = new int[_headerGridView.Columns.Count];
                var maxFonts = new Font[_headerGridView.Columns.Count];
                // Saved because ApplyPrintStyles sets GroupRowHeight to twice the group font size.
                int rowHeight = _headerGridView.GroupRowHeight;
                maxFonts = ApplyPrintStyles(maxWidth, maxFonts);

                // Собираем страницу
                link.Links.Insert(0, new PrintableComponentLink { Component = _headerGrid });
                // The document is created while the print styles are applied, so it keeps them
                // after the screen layout is restored.
                link.CreateDocument();

                switch (exportType)
                {
                    case ExportToType.Xls:
                    case ExportToType.Xlsx:
                        break;
                    default:
                        // Every format other than Excel is scaled to one page wide.
                        link.PrintingSystem.Document.AutoFitToPagesWidth = 1;
                        break;
                }
                TabOperationHelper.SetMargins(ref link, PrintingMarginOffest);
                if (exportType == ExportToType.Pdf)
                {
                    // The && binds first: the document is fitted when IsNeedFitToPage is set and
                    // returns true, or when the sheet asks for PrintingFitToPage.
                    if (IsNeedFitToPage != null && IsNeedFitToPage() || SheetStructure.PrintingFitToPage)
                    {
                        TabOperationHelper.FitDocumentToOnePage(ref link);
                    }
                }
                // Restore UI changes to normal.
                RestoreUIStyles(maxWidth, maxFonts);
                // The group row height and saved layout are restored after RestoreUIStyles, so the
                // layout stream decides what stays on screen.
                _headerGridView.GroupRowHeight = rowHeight;
                _headerGridView.RestoreLayoutFromStream(Lms);
                Lms.Seek(0, SeekOrigin.Begin);
                return link;
            }
        }
        /// <summary>
        /// Puts back each header column's saved width, fixing min, width and max to it, and its
        /// saved cell font.
        /// </summary>
        private void RestoreUIStyles(int[] width, Font[] fonts)
        {
            for (int i = 0; i < _headerGridView.Columns.Count; i++)
            {
                _headerGridView.Columns[i].MinWidth = width[i];
                _headerGridView.Columns[i].Width = width[i];
                _headerGridView.Columns[i].MaxWidth = width[i];
                _headerGridView.Columns[i].AppearanceCell.Font = fonts[i];
            }
            // Visits columns 0, 3, 6 and so on; with 9 columns i takes 1, 4 and 7, narrowing
            // columns 0, 3 and 6 to 10 to 15 pixels before a final best fit.
            for (int i = 1; i < _headerGridView.Columns.Count - 1; i += 3)
            {
                _headerGridView.Columns[i - 1].MinWidth = 10;
                _headerGridView.Columns[i - 1].Width = 10;
                _headerGridView.Columns[i - 1].MaxWidth = 15;
            }
            _headerGridView.BestFitColumns();
        }
        /// <summary>
        /// Records the header columns' widths and fonts into the caller's arrays, then resizes the
        /// columns and sets print fonts so the header fits the widest grid. The text of the
        /// header's first row decides the widths, so the view needs at least one row.
        /// </summary>
        private Font[] ApplyPrintStyles(int[] width, Font[] fonts)
        {
            const int paddingWidth = 10;
            int residue = 0, sum = 0;

            // The group row font size in points: 10, or 14 for an off report.
            int expansionWidth = 10;
            if (IsOffReport)
                expansionWidth = 14;
            for (int i = 0; i < _headerGridView.Columns.Count; i++)
            {
                fonts[i] = _headerGridView.Columns[i].AppearanceCell.Font;
                width[i] = _headerGridView.Columns[i].Width;
            }

            var grpRowFont = new Font("Verdana", expansionWidth, FontStyle.Bold);
            _headerGridView.AppearancePrint.GroupRow.Font = grpRowFont;
            // Cell text starts at 11 points and may shrink below.
            var cellRowFont = new Font("Verdana", 11f, FontStyle.Regular);

            GridColumn col;

            // Режем только до 11-го шрифта. Останавливаем процесс если он стал слишком мелким.
            int maxWidth = GetMaximumTableWidth();
            // GetMaximumTableWidth returns at least 1000, so this branch always runs.
            if (maxWidth > 0)
            {
                _headerGridView.OptionsPrint.AutoWidth = false;
                _headerGrid.Width = maxWidth;
                maxWidth -= 15;
                // Subtracts 10 pixels per group of three columns minus one: with 9 columns, 2
                // groups are charged and 1000 - 15 - 20 leaves 965.
                var count = _headerGridView.Columns.Count / 3 - 1;
                maxWidth -= 10 * count;


                // Пытаемся растянуть по ширине
                for (int j = 1; j < _headerGridView.Columns.Count; j++)
                {
                    col = _headerGridView.Columns[j];

                    var text = ((DataRowView)_headerGridView.GetRow(0)).Row[j].ToString();
                    int tWidth = MeasureTextWidth(text, cellRowFont);

                    col.MaxWidth = 0;
                    col.MinWidth = paddingWidth;
                    // Column 0 is not measured; every other column gets its text width plus 10
                    // pixels, or just 10 when the text is empty.
                    col.Width = tWidth == 0 ? paddingWidth : tWidth + paddingWidth;
                    sum += col.Width;
                }

                // A negative residue means the measured columns exceed the available width and the
                // font has to shrink.
                residue = maxWidth - sum;
            }

            // Пытаемся ужать по ширине
            while (residue < 0)
            {
                // With the checks below, the font goes 11, 10.75, 10.5 and so on, and the smallest
                // size tried is 6.75 points before giving up while still too wide.
                if (cellRowFont.SizeInPoints < 7) break;

                sum = 0;
                // A font above 11 points drops straight to 11; otherwise it loses a quarter point
                // per pass.
                var fontSize = cellRowFont.SizeInPoints > 11 ? 11 : cellRowFont.SizeInPoints - 0.25f;
                cellRowFont = new Font(cellRowFont.Name, fontSize, cellRowFont.Style, GraphicsUnit.Point);
                for (int i = 1; i < _headerGridView.Columns.Count; i++)
                {
                    col = _headerGridView.Columns[i];

                    var text = ((DataRowView)_headerGridView.GetRow(0)).Row[i].ToString();
                    int width1 = MeasureTextWidth(text, cellRowFont);

                    col.Width = width1 == 0 ? paddingWidth : width1 + paddingWidth;
                    sum += col.Width;
                }
                // Recomputed against the already reduced width, so the loop stops as soon as the
                // columns fit.
                residue = maxWidth - sum;
            }

            // Если остаток шире столбца, то добавляем в каждый столбец
            if (residue > 0)
            {
                var cnt = _headerGridView.Columns.Count / 3;
                // Integer division spreads the spare width over columns 2, 5, 8 and so on: a
                // residue of 100 with 9 columns adds 33 to each of the three, and 1 pixel is left
                // unused.
                int add = residue / cnt;
                for (int i = 2; i < _headerGridView.Columns.Count; i += 3)
                {
                    col = _headerGridView.Columns[i];
                    col.Width += add;
                }
            }

            // Every column, including column 0, gets the final cell font, which may be the reduced
            // one.
            foreach (GridColumn c in _headerGridView.Columns)
            {
                c.AppearanceCell.Font = cellRowFont;
            }

            _headerGridView.AppearancePrint.Row.Font = cellRowFont;
            // The group row height is 20 or 28 pixels, twice the group font size.
            _headerGridView.GroupRowHeight = 2 * expansionWidth;

            return fonts;
        }

        /// <summary>
        /// Returns the larger of 1000 and the widest grid with fixed column widths. For such a grid
        /// the visible column widths are summed; with 300, 500 and 400 the result is 1200.
        /// </summary>
        private int GetMaximumTableWidth()
        {
            int max = 1000;
            for (int i = 0; i < Length; i++)
            {
                int width = 0;
                var view = (GridView)GetGrid(i).GridControl.DefaultView;
                if (!view.OptionsView.ColumnAutoWidth)
                {
                    foreach (GridColumn column in view.VisibleColumns)
                    {
                        width += column.Width;
                    }
                }
                else if (view.GridControl.Width == 0)
                {
                    // An auto-width grid of zero width counts as the current maximum and changes
                    // nothing; an auto-width grid with a real width counts as 0.
                    width = max;
                }
                if (width > max) max = width;
            }
            return max;
        }

        /// <summary>
        /// Возвращает Grid который наждится в <code>index</code> месте
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public BaseGridControl GetGrid(int index)
        {
            // Out-of-range indexes give null rather than an exception.
            if (index < 0 || index >= Length)
            {
                return null;
            }
            // Index 0 returns the last grid added, which belongs to the first table, undoing the
            // reverse order of _grids.
            return _grids[Length - 1 - index];
        }

        /// <summary>
        /// Measures in pixels with GDI TextRenderer and its default flags, matching how WinForms
        /// draws the text.
        /// </summary>
        private int MeasureTextWidth(string text, Font font)
        {
            return TextRenderer.MeasureText(text, font).Width;
        }

        /// <summary>
        /// Сохраняет для всех Grid-ов изменения 
        /// </summary>
        /// <returns>true - успешно сохранено</returns>
        public bool SaveChanges()
        {
            // success becomes true when any grid reports a save; yetUpdated marks that a handled
            // SQL error occurred.
            bool success = false;
            bool yetUpdated = false;
            foreach (var g in _grids)
            {
                // As in DataModified, the active editor is posted and Enabled toggled before
                // saving, so an edit still in progress is included.
                g.DefaultView.PostEditor();
                g.Enabled = false;
                g.Enabled = true;
                try
                {
                    bool res = g.SaveChanges();
                    success |= res;
                }
                catch (Exception ex)
                {
                    // Only a SqlException wrapped as the inner exception is examined; a bare
                    // SqlException or any other exception is rethrown.
                    if (ex.InnerException != null && ex.InnerException is SqlException)
                    {
                        var e = ex.InnerException as SqlException;
                        if (e.Class == 16)
                        {
                            // For these two error numbers at severity 16 the message is shown and
                            // the loop moves on to the next grid instead of stopping.
                            if (e.Number == 8114 || e.Number == 8115)
                            {
                                XtraMessageBox.Show(e.Message, Resource.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                yetUpdated = true;
                                continue;
                            }
                        }
                    }
                    
                    // Rethrowing leaves the remaining grids unsaved and skips the reload.
                    throw;
                }
            }

            // The page is rebuilt only when something was saved and no handled SQL error occurred;
            // after such an error the grids are not rebuilt, so the values stay on screen for
            // correction.
            if (success && !yetUpdated)
            {
                UpdateData();
            }
            return success;
        }
    }
}
