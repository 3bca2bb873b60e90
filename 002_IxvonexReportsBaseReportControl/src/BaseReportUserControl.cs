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
        /// Which toolbar buttons the selected page shows; handlers switch them off.
        /// </summary>
        public class MenuButtonsRenderingEventArgs : EventArgs
        {
            public MenuButtonsRenderingEventArgs(XtraTabPage selectedPage)
            {
                SelectedPage = selectedPage;
                ShowParametersBtn = ShowExportBtn = ShowExportAllBtn = ShowPrintBtn = ShowPrintAllBtn = true;
            }

            public XtraTabPage SelectedPage { get; private set; }
            public bool ShowParametersBtn { get; set; }
            public bool ShowExportBtn { get; set; }
            public bool ShowExportAllBtn { get; set; }
            public bool ShowPrintBtn { get; set; }
            public bool ShowPrintAllBtn { get; set; }
        }

        private readonly int _reportId;
        private Report _report;
        private readonly Dictionary<ExportToType, BarButtonItem> _exportItems = new Dictionary<ExportToType, BarButtonItem>();

        protected XtraTabControl tabManager;
        protected BarManager barManager;
        protected Bar barMenu;
        protected BarButtonItem btnSettings;
        protected BarButtonItem btnRefresh;
        protected BarButtonItem btnSave;
        protected BarButtonItem btnSaveForPDA;
        protected BarButtonItem btnExportTo;
        protected BarButtonItem btnExportAllTo;
        protected BarButtonItem btnExportToXlsx;
        protected BarButtonItem btnPrint;
        protected BarButtonItem btnPrintAll;
        protected BarButtonItem btnClose;

        /// <summary>
        /// Set by a report whose data is not in the off reports; passed on to its tabs.
        /// </summary>
        protected bool off_reports;

        public event MenuClickHandler SettingsFormClick;
        public event MenuClickHandler RefreshClick;
        public event MenuClickHandler SaveClick;
        public event MenuClickHandler SaveForPDAClick;
        public event MenuCloseClickHandler MenuCloseClick;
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
            btnSaveForPDA = AddButton(Resource.Save + " PDA", (s, e) => SaveForPDAClick?.Invoke(this, tabManager.SelectedTabPage));
            btnSaveForPDA.Visibility = BarItemVisibility.Never;
            btnExportTo = AddButton(Resource.ExportTo, (s, e) => ExportSelected(ExportToType.Xls));
            foreach (ExportToType type in new[] { ExportToType.Xls, ExportToType.Xlsx, ExportToType.Pdf, ExportToType.Rtf, ExportToType.Html, ExportToType.Mht, ExportToType.Txt, ExportToType.Csv, ExportToType.Bmp })
            {
                ExportToType exportType = type;
                _exportItems[type] = AddButton(Resource.ResourceManager.GetString("ExportTo" + (type == ExportToType.Txt ? "Text" : type.ToString())), (s, e) => ExportSelected(exportType));
            }
            btnExportToXlsx = _exportItems[ExportToType.Xlsx];
            btnExportAllTo = AddButton(Resource.ExportAllTo, (s, e) => ExportAll(ExportToType.Xls));
            btnExportAllTo.Visibility = BarItemVisibility.Never;
            btnPrint = AddButton(Resource.Print, (s, e) => PrintSelected());
            btnPrintAll = AddButton(Resource.Print + " *", btnPrintAll_ItemClick);
            btnPrintAll.Visibility = BarItemVisibility.Never;
            btnClose = AddButton(Resource.CloseSheet, (s, e) => CloseSelected());

            Controls.Add(tabManager);
            barManager.EndInit();
        }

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
                    sheet = new BaseTab(tab, settings) { IsOffReport = off_reports, PrintingMarginOffest = Report.PrintingMargin };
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
        /// Shows or hides the export menu item of one format.
        /// </summary>
        public void SetExportType(ExportToType type, bool visible)
        {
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
            switch (type)
            {
                case ExportToType.Excel:
                    return "xls";
                case ExportToType.Image:
                    return "bmp";
                case ExportToType.Text:
                    return "txt";
                default:
                    return type.ToString().ToLowerInvariant();
            }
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
                case ExportToType.Excel:
                    link.PrintingSystem.ExportToXls(fName);
                    break;
                case ExportToType.Csv:
                    link.PrintingSystem.ExportToCsv(fName);
                    break;
                case ExportToType.Html:
                case ExportToType.Mht:
                    link.PrintingSystem.ExportToHtml(fName);
                    break;
                case ExportToType.Bmp:
                case ExportToType.Image:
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
        /// Saves through the SaveClick handlers when there are any, else saves the selected
        /// BaseTab's edited rows.
        /// </summary>
        protected void OnSave()
        {
            XtraTabPage page = tabManager.SelectedTabPage;
            if (SaveClick != null)
            {
                SaveClick(this, page);
                return;
            }
            var sheet = page as BaseTab;
            if (sheet != null && sheet.SaveChanges())
            {
                XtraMessageBox.Show(Resource.DataSaved, Resource.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Closes the selected tab unless a MenuCloseClick handler refuses.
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
            tabManager.TabPages.Remove(page);
            RenderMenuButtons();
        }

        protected void RenderMenuButtons()
        {
            var args = new MenuButtonsRenderingEventArgs(tabManager.SelectedTabPage);
            MenuButtonsRendering?.Invoke(this, args);
            btnSettings.Visibility = args.ShowParametersBtn ? BarItemVisibility.Always : BarItemVisibility.Never;
            btnExportTo.Visibility = args.ShowExportBtn ? BarItemVisibility.Always : BarItemVisibility.Never;
            btnPrint.Visibility = args.ShowPrintBtn ? BarItemVisibility.Always : BarItemVisibility.Never;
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
