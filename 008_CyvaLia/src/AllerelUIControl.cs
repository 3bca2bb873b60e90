/*
 * Shows a pivot grid for one campaign. Prepare must run first to load the campaign list that the
 * selection dialog binds to. The constructor then reads the pivot rows for the campaign id already
 * kept in ReportOptions. Both loads go through Fill, which runs a stored-procedure command into a
 * new DataTable. After binding, the constructor hands the pivot to ReportOptions, loads the saved
 * options and hides unused toolbar buttons; exports print the pivot alone through a composite
 * link.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;

namespace CyvaLia
{
    /// <summary>
    /// The campaign pivot: the chosen campaign's outlets, planned and sold quantities by M4, M3 and SKU; the
    /// layout is read back from the last session and saved on close (ReportOptions). The report toolbar exports the
    /// pivot; its page is named after the Excel file (ALLERELConst.frptexlReport), which the Save As dialog proposes.
    /// </summary>
    class AllerelUIControl : BaseReportUserControl
    {
        /// <summary>The campaigns, read by Prepare for the campaign dialog.</summary>
        public static DataTable Actions;

        public static void Prepare()
        {
            try
            {
                Actions = Fill(DM.StoredProcedure("spDW_AU_ActionList"));
            }
            catch (Exception ex)
            {
                // The prepare message is put in front, and the original exception is kept as the
                // inner one.
                throw new Exception(ALLERELConst.msgErrorPrepare + " (" + ex.Message + ")", ex);
            }
        }

        private static DataTable Fill(SqlCommand command)
        {
            var table = new DataTable();
            // The using blocks dispose the command and the adapter even when Fill throws.
            using (command)
            using (var adapter = new SqlDataAdapter(command))
                adapter.Fill(table);
            return table;
        }

        public AllerelUIControl()
        {
            InitializeComponent();
            try
            {
                SqlCommand command = DM.StoredProcedure("spDW_AU_PivotReport");
                // The id is taken from ReportOptions, so a campaign must be accepted before this
                // control is constructed.
                command.Parameters.AddWithValue("@Action_ID", ReportOptions.ActionId);
                pivotGrid.DataSource = Fill(command);
            }
            catch (Exception ex)
            {
                throw new Exception(ALLERELConst.msgErrorCreateReport + " (" + ex.Message + ")", ex);
            }
            // The grid is handed to ReportOptions before LoadOptions is called.
            ReportOptions.reportControl = pivotGrid;
            ReportOptions.LoadOptions();
            // Parameters, save, print, print-all and export-all are turned off every time the
            // buttons are rendered.
            MenuButtonsRendering += (s, e) => e.ShowParametersBtn = e.ShowSaveBtn = e.ShowPrintBtn = e.ShowPrintAllBtn = e.ShowExportAllBtn = false;
            PrepareExport += (s, page, type) =>
            {
                // Every export builds a new printing system holding only the pivot, whatever page
                // or type is requested.
                var link = new CompositeLink(new PrintingSystem());
                link.Links.Add(new PrintableComponentLink { Component = pivotGrid });
                return link;
            };
            btnClose.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // The toolbar is rendered again, so the handler above and the hidden close button take
            // effect.
            RenderMenuButtons();
        }

        internal PivotGridControl Pivot
        {
            get { return pivotGrid; }
        }

        #region Designer code

        private PivotGridControl pivotGrid;

        private void InitializeComponent()
        {
            pivotGrid = new PivotGridControl();
            pivotGrid.BeginInit();
            SuspendLayout();
            pivotGrid.Dock = DockStyle.Fill;
            var page = new XtraTabPage { Text = Path.GetFileNameWithoutExtension(ALLERELConst.frptexlReport) };
            page.Controls.Add(pivotGrid);
            tabManager.TabPages.Add(page);
            pivotGrid.Fields.AddRange(
                new PivotGridField("M4", PivotArea.RowArea) { Caption = "M4" },
                new PivotGridField("M3", PivotArea.RowArea) { Caption = "M3" },
                new PivotGridField("M2", PivotArea.FilterArea) { Caption = "M2" },
                new PivotGridField("Channel", PivotArea.FilterArea) { Caption = "Канал" },
                new PivotGridField("OutletName", PivotArea.FilterArea) { Caption = "Точка" },
                new PivotGridField("SKU", PivotArea.ColumnArea) { Caption = "SKU" },
                new PivotGridField("PlanQty", PivotArea.DataArea) { Caption = "План" },
                new PivotGridField("FactQty", PivotArea.DataArea) { Caption = "Факт" });
            Name = "AllerelUIControl";
            Size = new System.Drawing.Size(900, 500);
            pivotGrid.EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
