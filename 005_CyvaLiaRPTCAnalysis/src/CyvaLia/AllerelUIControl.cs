/*
 * Holds the three report tabs and drives them from a ReportSettings taken from the static
 * SettingsForm. Settings come in through ApplySettings, which hands them to every tab and then
 * calls LoadData, which fills the summary and table tabs; the table tab's DataSourceChanged event
 * feeds the trend tab. Print and export walk the same tab list in order, each tab appending its
 * grid to one CompositeLink, which is then previewed or written to a file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using CyvaLia.RPTCAnalysis;
using CyvaLia.RPTCAnalysis.DataProvider;
using CyvaLia.RPTCAnalysis.Localization;
using CyvaLia.RPTCAnalysis.UserControls;
using CyvaLia.RPTCAnalysis.Data;
using CyvaLia.RPTCAnalysis.UserControls.Contracts;

namespace CyvaLia
{
    /// <summary>
    /// The report screen: a toolbar (refresh, settings, print, export) over the report's tabs, all
    /// loaded from the settings that the settings form holds.
    /// </summary>
    public class AllerelUIControl : XtraUserControl
    {
        #region Fields & Properties
        /// <summary>
        /// Must be assigned, with its dialog already accepted, before any instance is built: the
        /// constructor reads its ReportSettings, and the settings button reopens it.
        /// </summary>
        internal static SettingsForm SettingsForm;

        /// <summary>
        /// The settings in force, used by LoadData and replaced only when the settings dialog
        /// returns OK.
        /// </summary>
        private ReportSettings reportSettings;
        internal readonly SummaryTab summaryTab = new SummaryTab();
        internal readonly V_Table1Tab tableTab = new V_Table1Tab();
        internal readonly TrendTab trendTab = new TrendTab();
        /// <summary>
        /// The order here is the page order on screen and in print and export.
        /// </summary>
        private readonly List<BaseTabReport> tabs;
        private XtraTabControl tabControl;
        #endregion

        public AllerelUIControl()
        {
            // Filled before InitializeComponent, which builds one tab page per entry.
            tabs = new List<BaseTabReport> { summaryTab, tableTab, trendTab };
            InitializeComponent();
            // Wired before ApplySettings, so the first load already reaches the trend tab.
            tableTab.DataSourceChanged += trendTab.TableTab_DataSourceChanged;
            ApplySettings(SettingsForm.ReportSettings);
        }

        private void ApplySettings(ReportSettings settings)
        {
            reportSettings = settings;
            foreach (BaseTabReport tab in tabs)
            {
                // Every tab gets the settings before LoadData queries with them.
                tab.SetReportSetting(settings);
            }
            LoadData();
        }

        /// <summary>
        /// Loads the outlet prices into the table tab (and through it the trend tab) and the short
        /// summary into the summary tab; with no outlet rows the tabs keep what they showed.
        /// </summary>
        internal bool LoadData()
        {
            // Only the outlet table decides success; the short summary is fetched only after it
            // has rows.
            DataTable source = DataAccessProvider.GetInDataTable(reportSettings);
            if (source == null || source.Rows.Count == 0)
            {
                XtraMessageBox.Show(Resource.InvalidStep, Resource.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            summaryTab.SetSource(DataAccessProvider.GetShortSummury(reportSettings));
            tableTab.SetSource(source);
            return true;
        }

        /// <summary>
        /// Chains every tab into one composite link, tab after tab, and writes it to the file in the
        /// chosen format.
        /// </summary>
        internal void ExportAll(ExportToType exportType, string fileName)
        {
            CompositeLink compositeLink = new CompositeLink(new PrintingSystem());
            foreach (BaseTabReport tab in tabs)
            {
                // A tab that returns null leaves the link as it was, so the chain keeps the pages
                // already added.
                compositeLink = tab.ExportTo(exportType, compositeLink) ?? compositeLink;
            }
            switch (exportType)
            {
                case ExportToType.Xls: compositeLink.PrintingSystem.ExportToXls(fileName); break;
                case ExportToType.Xlsx: compositeLink.PrintingSystem.ExportToXlsx(fileName); break;
                case ExportToType.Pdf: compositeLink.PrintingSystem.ExportToPdf(fileName); break;
                case ExportToType.Html: compositeLink.PrintingSystem.ExportToHtml(fileName); break;
                case ExportToType.Mht: compositeLink.PrintingSystem.ExportToMht(fileName); break;
                case ExportToType.Rtf: compositeLink.PrintingSystem.ExportToRtf(fileName); break;
                case ExportToType.Csv: compositeLink.PrintingSystem.ExportToCsv(fileName); break;
                case ExportToType.Text: compositeLink.PrintingSystem.ExportToText(fileName); break;
                // Print, or any value not listed, has no file format here and throws
                // NotSupportedException.
                default: throw new NotSupportedException(Resource.ExportFormatNotSupported);
            }
        }

        /// <summary>
        /// Prints the tabs through one composite link.
        /// </summary>
        internal CompositeLink PrintAll()
        {
            CompositeLink compositeLink = new CompositeLink(new PrintingSystem());
            foreach (BaseTabReport tab in tabs)
            {
                compositeLink = tab.ExportTo(ExportToType.Print, compositeLink) ?? compositeLink;
            }
            // Pages are built before the modal preview; the link is returned after the preview
            // closes.
            compositeLink.CreateDocument();
            compositeLink.ShowPreviewDialog();
            return compositeLink;
        }

        #region Toolbar
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            // The result is ignored: when there is no data, the message from LoadData is all the
            // user sees.
            LoadData();
        }

        private void buttonSettings_Click(object sender, EventArgs e)
        {
            // Cancel keeps the current settings and data; only OK reloads.
            if (SettingsForm.ShowDialog() == DialogResult.OK)
            {
                ApplySettings(SettingsForm.ReportSettings);
            }
        }

        private void buttonPrint_Click(object sender, EventArgs e)
        {
            if (XtraMessageBox.Show(Resource.ConfirmPrintAllSheets, Resource.Print, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                PrintAll();
            }
        }

        /// <summary>
        /// formatName fills the confirmation text and filter the save dialog, whose file name
        /// defaults to the report's resource name.
        /// </summary>
        private void Export(ExportToType exportType, string formatName, string filter)
        {
            if (XtraMessageBox.Show(String.Format(Resource.ConfirmExportAllSheets, formatName), Resource.ExportAllTo, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = filter, FileName = Resource.RPTCAnalysis })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                if (String.IsNullOrEmpty(dialog.FileName))
                {
                    XtraMessageBox.Show(Resource.SpecifyFileName, Resource.Information);
                    return;
                }
                // Any failure of ExportAll, an unsupported format included, goes to the shared
                // handler with the file name, and the completion message is skipped.
                try
                {
                    ExportAll(exportType, dialog.FileName);
                    XtraMessageBox.Show(Resource.ExportComplete, Resource.Information);
                }
                catch (Exception ex)
                {
                    BaseTabReport.HandleExportException(ex, dialog.FileName);
                }
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Each export menu item binds its format, caption and file filter to Export. The
        /// fill-docked tab control is added before the tool strip, so the strip takes its edge
        /// first and the tabs fill what remains.
        /// </summary>
        private void InitializeComponent()
        {
            ToolStrip toolStrip = new ToolStrip();
            toolStrip.Items.Add(Resource.Refresh, null, buttonRefresh_Click);
            toolStrip.Items.Add(Resource.ReportSettings, null, buttonSettings_Click);
            toolStrip.Items.Add(Resource.Print, null, buttonPrint_Click);
            ToolStripDropDownButton exportButton = new ToolStripDropDownButton(Resource.ExportAllTo);
            exportButton.DropDownItems.Add(Resource.ExportToXls, null, (s, e) => Export(ExportToType.Xls, Resource.ExportToXls, "XLS (*.xls)|*.xls"));
            exportButton.DropDownItems.Add(Resource.ExportToExcel, null, (s, e) => Export(ExportToType.Xlsx, Resource.ExportToExcel, "Excel (*.xlsx)|*.xlsx"));
            exportButton.DropDownItems.Add(Resource.ExportToPdf, null, (s, e) => Export(ExportToType.Pdf, Resource.ExportToPdf, "PDF (*.pdf)|*.pdf"));
            exportButton.DropDownItems.Add(Resource.ExportToHtml, null, (s, e) => Export(ExportToType.Html, Resource.ExportToHtml, "HTML (*.html)|*.html"));
            exportButton.DropDownItems.Add(Resource.ExportToMht, null, (s, e) => Export(ExportToType.Mht, Resource.ExportToMht, "MHT (*.mht)|*.mht"));
            exportButton.DropDownItems.Add(Resource.ExportToRtf, null, (s, e) => Export(ExportToType.Rtf, Resource.ExportToRtf, "RTF (*.rtf)|*.rtf"));
            exportButton.DropDownItems.Add(Resource.ExportToCsv, null, (s, e) => Export(ExportToType.Csv, Resource.ExportToCsv, "CSV (*.csv)|*.csv"));
            exportButton.DropDownItems.Add(Resource.ExportToText, null, (s, e) => Export(ExportToType.Text, Resource.ExportToText, "Text (*.txt)|*.txt"));
            toolStrip.Items.Add(exportButton);

            tabControl = new XtraTabControl { Dock = DockStyle.Fill };
            foreach (BaseTabReport tab in tabs)
            {
                XtraTabPage page = new XtraTabPage { Text = ((IReportTab)tab).TabName };
                page.Controls.Add(tab);
                tabControl.TabPages.Add(page);
            }

            Controls.Add(tabControl);
            Controls.Add(toolStrip);
            Dock = DockStyle.Fill;
            Name = "AllerelUIControl";
        }
        #endregion
    }
}
