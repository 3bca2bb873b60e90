/*
 * A report control that asks for sheet settings, builds the report sheets from them and then
 * rearranges each tab's layout. It also exports the first tab's grid to an Excel workbook that has
 * a header row above it. ReportInit must run first: it creates the settings form that the refresh
 * and settings handlers read later. Each rebuild runs UpdateSheets and then AdjustTabs. AdjustTabs
 * sets per-tab options, hides a column when the settings ask for it, and then wraps two-control
 * tabs in split containers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SyraRix.Reports.CAPEXInFieldSummary;
using Ixvonex.Reports.BaseReportControl;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraBars;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTab;

namespace CyvaLia
{
    public class AllerelUIControl : BaseReportUserControl
    {
        private SettingsForm settingsForm;
		private string _reportCaption;
        private IContainer components;

        public AllerelUIControl(int reportId, string reportCaption)
            : base(reportId)
        {
            InitializeComponent();
			_reportCaption = reportCaption;
            btnExportAllTo.Visibility = BarItemVisibility.Always;
            btnPrintAll.Visibility = BarItemVisibility.Always;
            btnExportToXlsx.Caption = "Excel";

            // These handlers replace the base control's settings, refresh and export actions. The
            // refresh and settings handlers read settingsForm, so they only work after ReportInit
            // has run.
            this.SettingsFormClick += new MenuClickHandler(AllerelUIControl_SettingsFormClick);
            this.RefreshClick += new MenuClickHandler(AllerelUIControl_RefreshClick);
            this.CustomExport += new CustomExportHandler(AllerelUIControl_CustomExport);
        }

        /// <summary>
        /// Returns 0 once the sheets are built, or 1 when the dialog is cancelled. A disabled form
        /// whose data validates skips the dialog entirely. ShowDialog is only evaluated when that
        /// first test fails.
        /// </summary>
        public int ReportInit()
        {
            settingsForm = new SettingsForm(Report);
            if ( (settingsForm.FormDisabled && settingsForm.ValidateData()) 
                 || (settingsForm.ShowDialog() == DialogResult.OK))
            {
                UpdateAllSheets();
                return 0;
            }

            return 1;
        }

        private void AdjustTabs()
        {
            foreach (XtraTabPage tab in tabManager.TabPages)
            {
                tab.ShowCloseButton = DefaultBoolean.True;                
            }
            // The column is hidden only on the first tab's first grid, and only when that tab
            // holds at least one grid.
            if (!settingsForm.ShowTS) //Hide Customers Column
            {
                var tpWells = TabControl.TabPages[0] as BaseTab;
                if (tpWells != null && tpWells.Length > 0)
                {
                    ((BandedGridView)tpWells.GetGrid(0).DefaultView).Columns["CUST_NAME"].Visible = false;
                }
            }

            RefreshControls();
        }

        /// <summary>
        /// Safe to call again on refresh: a tab that is already wrapped holds just its
        /// SplitContainer, so the two-control test no longer matches it.
        /// </summary>
        private void RefreshControls()
        {
            foreach (XtraTabPage tab in tabManager.TabPages)
            {
                var baseTab = tab as BaseTab;
                if (baseTab != null)
                {
                    (tab as BaseTab).AllowMultiSelect = true;
                    (tab as BaseTab).EnableAppearenceFocusedCell = false;
                }
                
                // The second control is moved into the fixed top panel and the first fills the
                // lower panel. Both are set to Fill first so they size to their new panels.
                if (tab.Controls.Count == 2)
                {
                    Control ctrlTitle, ctrlGrid;
                    ctrlTitle = tab.Controls[0];
                    ctrlGrid = tab.Controls[1];

                    ctrlTitle.Dock = DockStyle.Fill;
                    ctrlGrid.Dock = DockStyle.Fill;
                    tab.Controls.Remove(ctrlGrid);
                    tab.Controls.Remove(ctrlTitle);
                    SplitContainer sc = new SplitContainer();
                    sc.Dock = DockStyle.Fill;
                    sc.Orientation = Orientation.Horizontal;
                    sc.Panel1MinSize = 19;
                    sc.SplitterDistance = 19;
                    // Resizing the container would otherwise let the splitter drift, so the 19 px
                    // top strip is restored after every size change.
                    sc.SizeChanged += new EventHandler((object x, EventArgs y) => { sc.SplitterDistance = 19; });
                    sc.IsSplitterFixed = true;
                    sc.SplitterWidth = 1;
                    sc.Panel1.Controls.Add(ctrlGrid);
                    sc.Panel2.Controls.Add(ctrlTitle);
                    tab.Controls.Add(sc);
                }
            }

        }

        private void UpdateAllSheets()
        {
             
            UpdateSheets(settingsForm.ListSheetParams);
            AdjustTabs();
        }

        private void AllerelUIControl_CustomExport(object sender, Ixvonex.Reports.BaseReportControl.CommonFunctionality.EventArgs.CustomExportEventArgs customExportEventArgs)
        {
            string filePath = SelectFilePath(customExportEventArgs.ExportType);
            if (!string.IsNullOrEmpty(filePath) && customExportEventArgs.ExportPage != null)
            {
                ExportToXls(filePath, customExportEventArgs.ExportType);
            }
            // Marked handled even when no path was chosen or no page was given, so the base export
            // never runs after this.
            customExportEventArgs.Handled = true;
        }

        /// <summary>
        /// Always writes the first tab's first grid to a single sheet named "Summary", with a
        /// header drawn by printableComponentLink_CreateReportHeaderArea.
        /// </summary>
        private void ExportToXls(string filePath, ExportToType type)
        {
            var tpWells = TabControl.TabPages[0] as BaseTab;
            
            PrintingSystem ps = new PrintingSystem();
            PrintableComponentLink printableComponentLink = new PrintableComponentLink();
            printableComponentLink.CreateReportHeaderArea += new CreateAreaEventHandler(printableComponentLink_CreateReportHeaderArea);
            ps.Links.AddRange(new object[] { printableComponentLink });
            
            CustomGridControl gridControl = tpWells.GetGrid(0).GridControl;
            GridView view = gridControl.MainView as GridView;
            // Zero indent keeps grouped rows flush left in the exported sheet. Setting -1
            // afterwards puts the grid back to its automatic indent.
            view.LevelIndent = 0;

            printableComponentLink.Component = gridControl;
            printableComponentLink.CreateDocument();

            printableComponentLink.PrintingSystem.ExportToXlsx(filePath, new DevExpress.XtraPrinting.XlsxExportOptions() { SheetName = "Summary" });
            
            view.LevelIndent = -1;
        }

        private void AllerelUIControl_RefreshClick(object sender, XtraTabPage selectedPage)
        {
            AdjustTabs();
        }

        /// <summary>
        /// Draws a bold right-aligned label in a box as wide as the first visible column. Next to
        /// it, the value of the first sheet setting that has a display name spans the remaining
        /// width. For example, with columns 100 and 250 wide, the label takes 0–100 and the value
        /// takes 100–350.
        /// </summary>
        private void printableComponentLink_CreateReportHeaderArea(object sender, CreateAreaEventArgs e)
        {
            var tpWells = TabControl.TabPages[0] as BaseTab;
            var parameters = tpWells.SheetSettings.Where(s => !String.IsNullOrEmpty(s.DisplayParamName)).ToArray();

            CustomGridView view = tpWells.GetGrid(0).DefaultView;
            
            TextBrick tb = e.Graph.DrawString("Регион:", Color.Black, new RectangleF(0, 0, view.VisibleColumns[0].Width, 20), BorderSide.None);
            tb.Font = new Font("Calibri", 11, FontStyle.Bold);
            tb.StringFormat = new BrickStringFormat(StringAlignment.Far);

            int totalSumFirstRow = view.VisibleColumns.Sum(c => c.Width);
            TextBrick tb2 = e.Graph.DrawString((parameters[0].DisplayValue).ToString(), Color.Black, new RectangleF(view.VisibleColumns[0].Width, 0, totalSumFirstRow-view.VisibleColumns[0].Width, 20), BorderSide.None);
            tb2.Font = new Font("Calibri", 11, FontStyle.Regular);
            tb2.StringFormat = new BrickStringFormat(StringAlignment.Near);
        }

        private void printableComponentLinkOnCreateDetailFooterArea(object sender, CreateAreaEventArgs e)
        {
            var tpWells = TabControl.TabPages[0] as BaseTab;
            var parameters = tpWells.SheetSettings.Where(s => !String.IsNullOrEmpty(s.DisplayParamName)).ToArray();

            CustomGridView view = tpWells.GetGrid(0).DefaultView;
            // Starts at the third visible column. Every brick uses the same rectangle at x = 800,
            // with only the width varying per column.
            for (int i = 2; i < view.VisibleColumns.Count; i++)
            {
                TextBrick tb = e.Graph.DrawString(view.VisibleColumns[i].SummaryText, Color.Black, new RectangleF(800, 20, view.VisibleColumns[i].Width, 20), BorderSide.Bottom);
                tb.Font = new Font("Tahoma", 9, FontStyle.Bold);
                tb.StringFormat = new BrickStringFormat(StringAlignment.Far);
            }
        }

        private void AllerelUIControl_SettingsFormClick(object sender, XtraTabPage selectedPage)
        {
            if (settingsForm.ShowDialog() == DialogResult.OK)
            {
                UpdateAllSheets();
            }
        }

        /// <summary>
        /// Group rows have negative handles starting at -1, so the loop walks down until a handle
        /// is invalid. For example, if -1, -2 and -3 are valid and -4 is not, it returns -(-4 + 1)
        /// = 3. It returns 0 when there are no groups.
        /// </summary>
        private static int GetGroupRowCount(GridView view)
        {
            for (int i = -1; i >= Int32.MinValue; i--)
            {
                if (!view.IsValidRowHandle(i))
                {
                    return -(i + 1);
                }
            }
            return 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }

}
