using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality.EventArgs;
using Ixvonex.Reports.BaseReportControl.PrintPreview;
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.ConfigXmlParser;
using Ixvonex.Reports.ConfigXmlParser.Model;
using Ixvonex.Reports.DataAccess;

namespace Ixvonex.Reports.BaseReportControl
{
    /// <summary>
    /// The report control that report modules derive from: a toolbar (settings, refresh, save,
    /// export, print, close) over the tabs of the report's sheets.
    /// </summary>
    public class BaseReportUserControl : XtraUserControl
    {
        public delegate void MenuClickHandler(object sender, XtraTabPage selectedPage);
        public delegate bool MenuCloseClickHandler(object sender, XtraTabPage selectedPage);
        public delegate void ExportMenuClickHandler(object sender, XtraTabPage selectedPage, ExportToType type, string fName);
        public delegate CompositeLink PrepareExportMenuClickHandler(object sender, XtraTabPage selectedPage, ExportToType type);
        public delegate void CustomExportHandler(object sender, CustomExportEventArgs customExportEventArgs);
        public delegate void MenuButtonsRenderingHandler(object sender, MenuButtonsRenderingEventArgs eventArgs);

        /// <summary>
        /// Which toolbar buttons the selected page shows; handlers switch them off, and Save on where
        /// a report saves on its own.
        /// </summary>
        public class MenuButtonsRenderingEventArgs : EventArgs
        {
            public MenuButtonsRenderingEventArgs(XtraTabPage selectedPage)
            {
                SelectedPage = selectedPage;
                ShowParametersBtn = ShowExportBtn = ShowExportAllBtn = ShowPrintBtn = ShowPrintAllBtn = true;
                // Save starts shown only on a sheet with a save query.
                ShowSaveBtn = selectedPage is BaseTab && !((BaseTab)selectedPage).IsReadOnlyReport;
            }

            public XtraTabPage SelectedPage { get; private set; }
            public bool ShowParametersBtn { get; set; }
            public bool ShowSaveBtn { get; set; }
            public bool ShowExportBtn { get; set; }
            public bool ShowExportAllBtn { get; set; }
            public bool ShowPrintBtn { get; set; }
            public bool ShowPrintAllBtn { get; set; }
        }

        private readonly int _reportId;
        private Report _report;
        private readonly Dictionary<ExportToType, BarButtonItem> _exportItems = new Dictionary<ExportToType, BarButtonItem>();
        private bool _printerShown = true;

        protected XtraTabControl tabManager;
        protected BarManager barManager;
        protected Bar barMenu;
        protected BarButtonItem btnSettings;
        protected BarButtonItem btnRefresh;
        protected BarButtonItem btnSave;
        protected BarButtonItem btnSaveForPDA;
        // Reports switch the export button on and off from their tabs.
        public BarButtonItem btnExportTo;
        protected BarButtonItem btnExportAllTo;
        protected BarButtonItem btnExportToXlsx;
        protected BarButtonItem btnPrint;
        protected BarButtonItem btnPrintAll;
        protected BarButtonItem btnClose;
        // Tab chooser above the tabs, hidden until a report shows it.
        protected LabelControl lblTab;
        protected ComboBoxEdit cmbTab;

        /// <summary>
        /// Set by a report whose data is not in the off reports; passed on to its tabs.
        /// </summary>
        protected bool off_reports;

        /// <summary>
        /// Printing margin of the report's tabs set by a report; 0 keeps the configured margin.
        /// </summary>
        protected int PrintingMarginOffest { get; set; }

        public event MenuClickHandler SettingsFormClick;
        public event MenuClickHandler RefreshClick;
        public event MenuClickHandler SaveClick;
        public event MenuClickHandler SaveForPDAClick;
        public event MenuCloseClickHandler MenuCloseClick;
        public event MenuClickHandler CloseClick;
        public event ExportMenuClickHandler ExportClick;
        public event PrepareExportMenuClickHandler PrepareExport;
        public event CustomExportHandler CustomExport;
        public event MenuButtonsRenderingHandler MenuButtonsRendering;

        public BaseReportUserControl()
            : this(0)
        {
        }

        public BaseReportUserControl(int reportId)
        {
            _reportId = reportId;
            tabManager = new XtraTabControl { Dock = DockStyle.Fill };
            tabManager.SelectedIndexChanged += (s, e) => RenderMenuButtons();
            barManager = new BarManager { Form = this };
            barMenu = new Bar { BarName = "Menu", Text = "Menu" };
            barManager.Bars.Add(barMenu);

            btnSettings = AddButton(Resource.ReportSettings, (s, e) => SettingsFormClick?.Invoke(this, tabManager.SelectedTabPage));
            btnRefresh = AddButton(Resource.Refresh, (s, e) => OnRefresh());
            btnSave = AddButton(Resource.Save, (s, e) => OnSave());
            btnSave.Visibility = BarItemVisibility.Never;
            btnSaveForPDA = AddButton(Resource.Save + " PDA", (s, e) => SaveForPDAClick?.Invoke(this, tabManager.SelectedTabPage));
            btnSaveForPDA.Visibility = BarItemVisibility.Never;
            btnExportTo = AddButton(Resource.ExportTo, (s, e) => ExportSelected(ExportToType.Xls));
            // Captions are looked up by a fixed name: ToString of a format with two names may give either.
            foreach (KeyValuePair<ExportToType, string> format in ExportFormats)
            {
                ExportToType exportType = format.Key;
                _exportItems[exportType] = AddButton(Resource.ResourceManager.GetString("ExportTo" + format.Value), (s, e) => ExportSelected(exportType));
            }
            btnExportToXlsx = _exportItems[ExportToType.Xlsx];
            btnExportAllTo = AddButton(Resource.ExportAllTo, (s, e) => ExportAll(ExportToType.Xls));
            btnExportAllTo.Visibility = BarItemVisibility.Never;
            btnPrint = AddButton(Resource.Print, (s, e) => PrintSelected());
            btnPrintAll = AddButton(Resource.Print + " *", btnPrintAll_ItemClick);
            btnPrintAll.Visibility = BarItemVisibility.Never;
            btnClose = AddButton(Resource.CloseSheet, (s, e) => CloseSelected());

            Controls.Add(tabManager);
            lblTab = new LabelControl { Text = "Tab:", Visible = false, Margin = new Padding(3, 6, 3, 3) };
            cmbTab = new ComboBoxEdit { Width = 250, Visible = false };
            Controls.Add(new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Controls = { lblTab, cmbTab } });
            barManager.EndInit();
        }

        /// <summary>
        /// The export menu's formats with the name of each one's caption and file extension.
        /// </summary>
        private static readonly Dictionary<ExportToType, string> ExportFormats = new Dictionary<ExportToType, string>
        {
            { ExportToType.Xls, "Xls" },
            { ExportToType.Xlsx, "Xlsx" },
            { ExportToType.Pdf, "Pdf" },
            { ExportToType.Rtf, "Rtf" },
            { ExportToType.Html, "Html" },
            { ExportToType.Mht, "Mht" },
            { ExportToType.Txt, "Text" },
            { ExportToType.Csv, "Csv" },
            { ExportToType.Bmp, "Bmp" }
        };

        private BarButtonItem AddButton(string caption, ItemClickEventHandler click)
        {
            var item = new BarButtonItem { Caption = caption };
            item.ItemClick += click;
            barManager.Items.Add(item);
            barMenu.LinksPersistInfo.Add(new LinkPersistInfo(item));
            return item;
        }

        public XtraTabControl TabControl
        {
            get { return tabManager; }
        }

        public int ReportId
        {
            get { return _reportId; }
        }

        /// <summary>
        /// The report configuration, read once from the data base by the report id.
        /// </summary>
        public Report Report
        {
            get { return _report ?? (_report = XmlParserManager.ConvertXmlToModel(AdminReportProvider.ReportConfig(_reportId))); }
            protected set { _report = value; }
        }

        /// <summary>
        /// Opens or refreshes one tab per parameter set, each on the configured tab with the
        /// set's TabId; a tab whose settings are unchanged is not reloaded.
        /// </summary>
        public void UpdateSheets(List<SheetParamCollection> sheetParams)
        {
            if (sheetParams == null || Report.Tabs == null)
            {
                return;
            }

            foreach (SheetParamCollection settings in sheetParams)
            {
                Tab tab = Report.Tabs.FirstOrDefault(t => t.Id == settings.TabId);
                if (tab == null)
                {
                    continue;
                }

                BaseTab sheet = tabManager.TabPages.OfType<BaseTab>().FirstOrDefault(p => p.SheetStructure.Id == tab.Id);
                if (sheet == null)
                {
                    sheet = new BaseTab(tab, settings) { IsOffReport = off_reports, PrintingMarginOffest = PrintingMarginOffest > 0 ? PrintingMarginOffest : Report.PrintingMargin };
                    tabManager.TabPages.Add(sheet);
                }
                else if (!sheet.CompareSettings(settings))
                {
                    sheet.IsOffReport = off_reports;
                    sheet.UpdateData(settings);
                }
            }

            BaseTab.SortTabPages(tabManager);
            RenderMenuButtons();
        }

        /// <summary>
        /// Hook for a report that stages data in the data base before a tab loads; the base
        /// stages nothing.
        /// </summary>
        public virtual void ConstructTemporaryData(SheetParamCollection parameters)
        {
        }

        /// <summary>
        /// Hook that removes what ConstructTemporaryData staged.
        /// </summary>
        public virtual void DestructTemporaryData()
        {
        }

        /// <summary>
        /// Shows or hides the export menu item of one format, or the print button for the printer.
        /// </summary>
        public void SetExportType(ExportToType type, bool visible)
        {
            if (type == ExportToType.Printer)
            {
                _printerShown = visible;
                RenderMenuButtons();
                return;
            }
            BarButtonItem item;
            if (_exportItems.TryGetValue(type, out item))
            {
                item.Visibility = visible ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Asks for the file to export to; null when the user cancels.
        /// </summary>
        public string SelectFilePath(ExportToType type)
        {
            string extension = GetExtension(type);
            using (var dialog = new SaveFileDialog { Filter = string.Format("*.{0}|*.{0}", extension), DefaultExt = extension })
            {
                XtraTabPage page = tabManager.SelectedTabPage;
                if (page != null)
                {
                    dialog.FileName = TabOperationHelper.RemoveSpecialCharacters(page.Text);
                }
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }

        internal static string GetExtension(ExportToType type)
        {
            string name = ExportFormats[type];
            return name == "Text" ? "txt" : name.ToLowerInvariant();
        }

        protected void ExportSelected(ExportToType type)
        {
            XtraTabPage page = tabManager.SelectedTabPage;
            var args = new CustomExportEventArgs(type, page);
            CustomExport?.Invoke(this, args);
            if (args.Handled || page == null)
            {
                return;
            }

            string fName = SelectFilePath(type);
            if (string.IsNullOrEmpty(fName))
            {
                return;
            }
            ExportPage(page, type, fName);
        }

        /// <summary>
        /// Exports a page: through the ExportClick handlers when there are any, else a BaseTab
        /// itself, else the link that PrepareExport builds for the page.
        /// </summary>
        protected void ExportPage(XtraTabPage page, ExportToType type, string fName)
        {
            if (ExportClick != null)
            {
                ExportClick(this, page, type, fName);
                return;
            }

            var sheet = page as BaseTab;
            if (sheet != null)
            {
                sheet.Export(fName, type);
                return;
            }

            CompositeLink link = PrepareExport != null ? PrepareExport(this, page, type) : (page as IPrint)?.PrepareCompositeLink();
            if (link == null)
            {
                return;
            }
            link.CreateDocument();
            switch (type)
            {
                case ExportToType.Xlsx:
                    link.PrintingSystem.ExportToXlsx(fName);
                    break;
                case ExportToType.Xls:
                    link.PrintingSystem.ExportToXls(fName);
                    break;
                case ExportToType.Csv:
                    link.PrintingSystem.ExportToCsv(fName);
                    break;
                case ExportToType.Html:
                    link.PrintingSystem.ExportToHtml(fName);
                    break;
                case ExportToType.Mht:
                    link.PrintingSystem.ExportToMht(fName);
                    break;
                case ExportToType.Pdf:
                    link.PrintingSystem.ExportToPdf(fName);
                    break;
                case ExportToType.Rtf:
                    link.PrintingSystem.ExportToRtf(fName);
                    break;
                case ExportToType.Bmp:
                    link.PrintingSystem.ExportToImage(fName);
                    break;
                default:
                    link.PrintingSystem.ExportToText(fName);
                    break;
            }
        }

        /// <summary>
        /// Exports every tab into one chosen folder, one file per tab named after it.
        /// </summary>
        protected void ExportAll(ExportToType type)
        {
            if (XtraMessageBox.Show(Resource.ConfirmExportAllSheets, Resource.ExportAllTo, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            using (var dialog = new FolderBrowserDialog { Description = Resource.SelectFolder })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                foreach (XtraTabPage page in tabManager.TabPages)
                {
                    string fName = Path.Combine(dialog.SelectedPath, TabOperationHelper.RemoveSpecialCharacters(page.Text) + "." + GetExtension(type));
                    ExportPage(page, type, fName);
                }
            }
        }

        protected void PrintSelected()
        {
            var page = tabManager.SelectedTabPage as IPrint;
            if (page == null)
            {
                return;
            }
            using (var preview = new PrintPreviewForm(page.PrepareCompositeLink()))
            {
                preview.ShowDialog(this);
            }
        }

        protected void btnPrintAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            var link = new CompositeLink(new DevExpress.XtraPrinting.PrintingSystem());
            foreach (IPrint page in tabManager.TabPages.OfType<IPrint>())
            {
                link.Links.Add(page.PrepareCompositeLink());
            }
            using (var preview = new PrintPreviewForm(link))
            {
                preview.ShowDialog(this);
            }
        }

        protected void OnRefresh()
        {
            XtraTabPage page = tabManager.SelectedTabPage;
            var sheet = page as BaseTab;
            if (sheet != null)
            {
                sheet.UpdateData();
            }
            RefreshClick?.Invoke(this, page);
        }

        /// <summary>
        /// Saves the selected BaseTab's edited rows through its tables' save queries, then raises
        /// SaveClick.
        /// </summary>
        protected void OnSave()
        {
            XtraTabPage page = tabManager.SelectedTabPage;
            var sheet = page as BaseTab;
            if (sheet != null && sheet.SaveChanges())
            {
                XtraMessageBox.Show(Resource.DataSaved, Resource.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            SaveClick?.Invoke(this, page);
        }

        /// <summary>
        /// Closes the selected tab unless a MenuCloseClick handler refuses; CloseClick is raised before
        /// the tab is removed.
        /// </summary>
        protected void CloseSelected()
        {
            XtraTabPage page = tabManager.SelectedTabPage;
            if (page == null)
            {
                return;
            }
            if (MenuCloseClick != null && !MenuCloseClick(this, page))
            {
                return;
            }
            // A page may take itself off in its CloseClick handler.
            CloseClick?.Invoke(this, page);
            if (tabManager.TabPages.Contains(page))
            {
                tabManager.TabPages.Remove(page);
            }
            RenderMenuButtons();
        }

        protected void RenderMenuButtons()
        {
            var args = new MenuButtonsRenderingEventArgs(tabManager.SelectedTabPage);
            MenuButtonsRendering?.Invoke(this, args);
            btnSettings.Visibility = args.ShowParametersBtn ? BarItemVisibility.Always : BarItemVisibility.Never;
            btnSave.Visibility = args.ShowSaveBtn ? BarItemVisibility.Always : BarItemVisibility.Never;
            btnExportTo.Visibility = args.ShowExportBtn ? BarItemVisibility.Always : BarItemVisibility.Never;
            btnPrint.Visibility = args.ShowPrintBtn && _printerShown ? BarItemVisibility.Always : BarItemVisibility.Never;
            if (!args.ShowExportAllBtn)
            {
                btnExportAllTo.Visibility = BarItemVisibility.Never;
            }
            if (!args.ShowPrintAllBtn)
            {
                btnPrintAll.Visibility = BarItemVisibility.Never;
            }
        }
    }
}
