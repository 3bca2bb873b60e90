/*
 * Turns a source table into a frequency table of PTC values. Each row is one PTC level, and the
 * row counts how many source values from the PTC1SKU1, PTC2SKU1, PTC1SKU2 and PTC2SKU2 columns
 * fall into that level's window, with each count's share of that column's non-null values. When
 * SourceInitializedEvent fires with a non-null table, the steps run in a fixed order.
 * EnsureViewDataStructure empties or builds viewData, CalcPTC adds the PTC rows, CalcTable fills
 * in the counts, then a copy is bound to the grid and DataSourceChanged is raised.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using DevExpress.XtraGrid.Views.Grid;
using CyvaLia.RPTCAnalysis.Utility;
using CyvaLia.RPTCAnalysis.Data;

namespace CyvaLia.RPTCAnalysis.UserControls
{
    public class V_Table1Tab : V_TableBaseTab
    {
        public V_Table1Tab()
        {
            InitializeComponent();
            TabName = Localization.Resource.V_Table1;

            // Subscribing here makes every new source rebuild the whole table.
            SourceInitializedEvent += V_Table1Tab_SourceInitializedEvent;
            gridView.BestFitColumns();
        }

        #region Export Functions
        /// <summary>
        /// Passes the single grid and the incoming composite link to ExportGridControlTo and
        /// returns its result.
        /// </summary>
        internal override DevExpress.XtraPrintingLinks.CompositeLink ExportTo(Ixvonex.Reports.BaseReportControl.ExportToType exportType, DevExpress.XtraPrintingLinks.CompositeLink compositeLink)
        {            
            return ExportGridControlTo(gridControl1, compositeLink, exportType);
        }
        #endregion

        void V_Table1Tab_SourceInitializedEvent(DataTable newSource)
        {
            CalcNewData(newSource);
        }

        private void CalcNewData(DataTable newSource)
        {
            // A null source leaves the grid and viewData as they were.
            if (newSource != null)
            {                
                EnsureViewDataStructure(gridView);
                CalcPTC(newSource);
                CalcTable(newSource);
                // The grid gets a copy because viewData is cleared and refilled on the next
                // source.
                gridControl1.DataSource = viewData.Copy();
                gridView.BestFitColumns();
                FireEventDataSourceChanged();
            }
        }

        private void CalcTable(DataTable newSource)
        {
            int totalcnt = newSource.Rows.Count;
            // With no source rows the count and percent cells keep their DBNull values.
            if (0 < totalcnt)
            {                
                // Counts only rows where the column is non-null; these are the percentage
                // denominators.
                int totaltcnt1sku1 = (from c in newSource.AsEnumerable() where c.Field<decimal?>("PTC1SKU1").HasValue select c).Count();
                int totaltcnt2sku1 = (from c in newSource.AsEnumerable() where c.Field<decimal?>("PTC2SKU1").HasValue select c).Count();
                int totaltcnt1sku2 = (from c in newSource.AsEnumerable() where c.Field<decimal?>("PTC1SKU2").HasValue select c).Count();
                int totaltcnt2sku2 = (from c in newSource.AsEnumerable() where c.Field<decimal?>("PTC2SKU2").HasValue select c).Count();

                for (int index = 0; index < viewData.Rows.Count; index++)
                {
                    DataRow row = viewData.Rows[index];
                    decimal ptcvalue = row.Field<decimal>("PTC");
                    // Each row covers a half-open window that starts half a Step below its PTC and
                    // spans one Step. With Step 10 and PTC 20, that is 15 up to but not including
                    // 25.
                    decimal fromPTC = ptcvalue - reportSettings.Step / 2;
                    decimal toPTC = fromPTC + (decimal)reportSettings.Step;

                    // A value equal to toPTC is left out here and counted in the next row's
                    // window.
                    var val1sku1 = from c in newSource.AsEnumerable() where c.Field<decimal?>("PTC1SKU1").HasValue && c.Field<decimal>("PTC1SKU1") >= fromPTC && c.Field<decimal>("PTC1SKU1") < toPTC select c;
                    int tcnt = val1sku1.Count();
                    row["ST1SKU1POC#"] = tcnt;
                    // Multiplying by a decimal 1 makes the division decimal, so 3 of 8 gives 37.5
                    // rather than 0. A zero total yields 0 instead of a divide-by-zero.
                    row["ST1SKU1POC%"] = totaltcnt1sku1 == 0 ? 0 : (decimal)1 * tcnt / totaltcnt1sku1 * 100;

                    var val2sku1 = from c in newSource.AsEnumerable() where c.Field<decimal?>("PTC2SKU1").HasValue && c.Field<decimal>("PTC2SKU1") >= fromPTC && c.Field<decimal>("PTC2SKU1") < toPTC select c;
                    tcnt = val2sku1.Count();
                    row["ST2SKU1POC#"] = tcnt;
                    row["ST2SKU1POC%"] = totaltcnt2sku1 == 0 ? 0 : (decimal)1 * tcnt / totaltcnt2sku1 * 100;

                    var val1sku2 = from c in newSource.AsEnumerable() where c.Field<decimal?>("PTC1SKU2").HasValue && c.Field<decimal>("PTC1SKU2") >= fromPTC && c.Field<decimal>("PTC1SKU2") < toPTC select c;
                    tcnt = val1sku2.Count();
                    row["ST1SKU2POC#"] = tcnt;
                    row["ST1SKU2POC%"] = totaltcnt1sku2 == 0 ? 0 : (decimal)1 * tcnt / totaltcnt1sku2 * 100;

                    var val2sku2 = from c in newSource.AsEnumerable() where c.Field<decimal?>("PTC2SKU2").HasValue && c.Field<decimal>("PTC2SKU2") >= fromPTC && c.Field<decimal>("PTC2SKU2") < toPTC select c;
                    tcnt = val2sku2.Count();
                    row["ST2SKU2POC#"] = tcnt;
                    row["ST2SKU2POC%"] = totaltcnt2sku2 == 0 ? 0 : (decimal)1 * tcnt / totaltcnt2sku2 * 100;
                }
            }
        }

        private bool CalcPTC(DataTable newSource)
        {
            // Clearing first stops rows from earlier sources from piling up.
            viewData.Rows.Clear();

            bool result = false;
            decimal? maxPTC = null;
            decimal? minPTC = null;
            // All four calls share maxPTC and minPTC by ref, so a single PTC axis serves every
            // count column.
            Functions.FindMinMaxDecimal(newSource, ref maxPTC, ref minPTC, "PTC1SKU1");
            Functions.FindMinMaxDecimal(newSource, ref maxPTC, ref minPTC, "PTC1SKU2");
            Functions.FindMinMaxDecimal(newSource, ref maxPTC, ref minPTC, "PTC2SKU1");
            Functions.FindMinMaxDecimal(newSource, ref maxPTC, ref minPTC, "PTC2SKU2");

            // If no bound is found, no rows are added and false is returned; CalcNewData ignores
            // this result.
            if (maxPTC.HasValue && minPTC.HasValue)
            {
                // Rounds down to a multiple of Step. With Step 5, 12.1 gives 10.
                int intminval = (int)(minPTC / reportSettings.Step);
                minPTC = reportSettings.Step * intminval;
                // Rounds up to a multiple of Step when there is a positive remainder. With Step 5,
                // 27.3 gives 30, while 25 stays 25.
                int intmaxval = (int)(maxPTC / reportSettings.Step) + (maxPTC % reportSettings.Step > 0 ? 1 : 0);
                maxPTC = reportSettings.Step * intmaxval;
                // With Step 5, min 12.1 and max 27.3 become 10 and 30, so linesCount is 4 and the
                // rows are 10, 15, 20, 25 and 30.
                int linesCount = (int)((maxPTC - minPTC) / reportSettings.Step);

                // Adds linesCount + 1 rows, starting at minPTC and rising by Step.
                for (int i = 0; i <= linesCount; ++i)
                {
                    DataRow row = viewData.NewRow();
                    row["PTC"] = minPTC + reportSettings.Step * i;
                    viewData.Rows.Add(row);
                }
                result = true;
            }

            return result;
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn8;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn9;

        /// <summary>
        /// EnsureViewDataStructure builds viewData's columns from these FieldName values, so they
        /// must match the names CalcPTC and CalcTable write to.
        /// </summary>
        private void InitializeComponent()
        {
            gridControl1 = new DevExpress.XtraGrid.GridControl();
            gridView = new GridView();
            gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn9 = new DevExpress.XtraGrid.Columns.GridColumn();
            ((ISupportInitialize)(gridControl1)).BeginInit();
            ((ISupportInitialize)(gridView)).BeginInit();
            SuspendLayout();
            // 
            // gridControl1
            // 
            gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            gridControl1.Location = new System.Drawing.Point(0, 0);
            gridControl1.MainView = gridView;
            gridControl1.Name = "gridControl1";
            gridControl1.Size = new System.Drawing.Size(1227, 749);
            gridControl1.TabIndex = 24;
            gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                gridView});
            // 
            // gridView
            // 
            gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                gridColumn2,
                gridColumn1,
                gridColumn3,
                gridColumn4,
                gridColumn5,
                gridColumn6,
                gridColumn7,
                gridColumn8,
                gridColumn9});
            gridView.GridControl = gridControl1;
            gridView.Name = "gridView";
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsCustomization.AllowFilter = false;
            gridView.OptionsMenu.EnableFooterMenu = false;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.OptionsView.ShowIndicator = false;
            // 
            // gridColumn2
            // 
            gridColumn2.Caption = "PTC";
            gridColumn2.DisplayFormat.FormatString = "{0:N2}";
            gridColumn2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn2.FieldName = "PTC";
            gridColumn2.Name = "gridColumn2";
            gridColumn2.OptionsColumn.AllowEdit = false;
            gridColumn2.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumn2.OptionsColumn.AllowMove = false;
            gridColumn2.OptionsColumn.AllowShowHide = false;
            gridColumn2.OptionsColumn.ReadOnly = true;
            gridColumn2.OptionsColumn.ShowInCustomizationForm = false;
            gridColumn2.OptionsFilter.AllowAutoFilter = false;
            gridColumn2.OptionsFilter.AllowFilter = false;
            gridColumn2.Visible = true;
            gridColumn2.VisibleIndex = 0;
            // 
            // gridColumn1
            // 
            gridColumn1.Caption = "ST1SKU1POC#";
            gridColumn1.DisplayFormat.FormatString = "{0:N0}";
            gridColumn1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn1.FieldName = "ST1SKU1POC#";
            gridColumn1.Name = "gridColumn1";
            gridColumn1.Visible = true;
            gridColumn1.VisibleIndex = 1;
            // 
            // gridColumn3
            // 
            gridColumn3.Caption = "ST1SKU1POC%";
            gridColumn3.DisplayFormat.FormatString = "{0:N2} %";
            gridColumn3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn3.FieldName = "ST1SKU1POC%";
            gridColumn3.Name = "gridColumn3";
            gridColumn3.Visible = true;
            gridColumn3.VisibleIndex = 2;
            // 
            // gridColumn4
            // 
            gridColumn4.Caption = "ST2SKU1POC#";
            gridColumn4.DisplayFormat.FormatString = "{0:N0}";
            gridColumn4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn4.FieldName = "ST2SKU1POC#";
            gridColumn4.Name = "gridColumn4";
            gridColumn4.Visible = true;
            gridColumn4.VisibleIndex = 3;
            // 
            // gridColumn5
            // 
            gridColumn5.Caption = "ST2SKU1POC%";
            gridColumn5.DisplayFormat.FormatString = "{0:N2} %";
            gridColumn5.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn5.FieldName = "ST2SKU1POC%";
            gridColumn5.Name = "gridColumn5";
            gridColumn5.Visible = true;
            gridColumn5.VisibleIndex = 4;
            // 
            // gridColumn6
            // 
            gridColumn6.Caption = "ST1SKU2POC#";
            gridColumn6.DisplayFormat.FormatString = "{0:N0}";
            gridColumn6.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn6.FieldName = "ST1SKU2POC#";
            gridColumn6.Name = "gridColumn6";
            gridColumn6.Visible = true;
            gridColumn6.VisibleIndex = 5;
            // 
            // gridColumn7
            // 
            gridColumn7.Caption = "ST1SKU2POC%";
            gridColumn7.DisplayFormat.FormatString = "{0:N2} %";
            gridColumn7.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn7.FieldName = "ST1SKU2POC%";
            gridColumn7.Name = "gridColumn7";
            gridColumn7.Visible = true;
            gridColumn7.VisibleIndex = 6;
            // 
            // gridColumn8
            // 
            gridColumn8.Caption = "ST2SKU2POC#";
            gridColumn8.DisplayFormat.FormatString = "{0:N0}";
            gridColumn8.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn8.FieldName = "ST2SKU2POC#";
            gridColumn8.Name = "gridColumn8";
            gridColumn8.Visible = true;
            gridColumn8.VisibleIndex = 7;
            // 
            // gridColumn9
            // 
            gridColumn9.Caption = "ST2SKU2POC%";
            gridColumn9.DisplayFormat.FormatString = "{0:N2} %";
            gridColumn9.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn9.FieldName = "ST2SKU2POC%";
            gridColumn9.Name = "gridColumn9";
            gridColumn9.Visible = true;
            gridColumn9.VisibleIndex = 8;
            // 
            // V_Table1Tab
            // 
            Controls.Add(gridControl1);
            Name = "V_Table1Tab";
            Size = new System.Drawing.Size(1227, 749);
            ((ISupportInitialize)(gridControl1)).EndInit();
            ((ISupportInitialize)(gridView)).EndInit();
            ResumeLayout(false);
        }
        #endregion

    }
}
