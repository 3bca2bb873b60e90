/*
 * Shows the active-outlets top-10 report as a pivot grid. The constructor builds the designer
 * control, registers the pivot fields through SetupColumns, then hooks the custom summary. Later,
 * PopulateReport in ReportBase calls PopulateReportEngine, which loads a data table for the chosen
 * dates and merchandisers and binds it to the grid. The single data field shows, per cell, how
 * many distinct outlet values fall into it.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using DevExpress.Data.PivotGrid;
using DevExpress.XtraPivotGrid;
using Ixvonex.Reports.DataAccess.ConnectionManagement;
using Ixvonex.Reports.DataProvider.Entities;
using Ixvonex.Reports.DataProvider.Providers;
using Ixvonex.Reports.HostApplication.HostPos.Report.PortableHost;
using Ixvonex.Reports.Localization;
using Ixvonex.Reports.UserControls;
using SyraRix.HostApplication.Report.UserControlWithContract;
using Ixvonex.Reports.ModelDataProvider.Entities;
using Ixvonex.Reports.ModelDataProvider;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.Apacs;
using Ixvonex.Reports.HostApplication.Reporting;
using System.ComponentModel.Composition;
using SyraRix.HostApplication.Core;



namespace Ixvonex.Reports.SVReport.UserControls
{
    public partial class ActiveOutletsTOP10Report : ReportBase
    {
        public ActiveOutletsTOP10Report()
        {
            InitializeComponent();
            Dock = System.Windows.Forms.DockStyle.Fill;

            // Must run after InitializeComponent, because it adds fields to uiPivotGrid and
            // creates fieldOLHas, which the handler below compares against.
            SetupColumns();

            uiPivotGrid.CustomSummary += uiPivotGrid_CustomSummary;
        }

        void uiPivotGrid_CustomSummary(object sender, PivotGridCustomSummaryEventArgs e)
        {
            // Only fieldOLHas has a Custom summary, so other data fields are left to the grid's
            // own summaries.
            if (e.DataField == fieldOLHas)
            {
                PivotDrillDownDataSource ds = e.CreateDrillDownDataSource();

                List<long> olIDs = new List<long>();

                for (int i = 0; i < ds.RowCount; i++)
                {
                    PivotDrillDownDataRow row = ds[i];
                    // Null cells are skipped so they add nothing to the count, and each value is
                    // unboxed as long.
                    if (row[e.DataField] != null)
                    { olIDs.Add((long)row[e.DataField]); }
                }

                // Grouping counts distinct values. For rows 5, 5, 7 and null the cell shows 2.
                e.CustomValue = olIDs.GroupBy(x => x).Count();
            }
        }

        #region Overrides of ReportBase

        public override ReportType RepType
        {
            get { return ReportType.ActiveOutletsTop10; }
        }

        protected override void PopulateReportEngine()
        {
            
            ActiveOutletsTOP10DataProvider dataProvider = new ActiveOutletsTOP10DataProvider();
            // The result depends on ReportStartDate, ReportEndDate and MerchandiserCollection,
            // which must be set before PopulateReport runs.
            DataProvider.Entities.ActiveOutletsTOP10DataSet.ReportEntriesDataTable dataTable =
                dataProvider.GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);

            uiPivotGrid.DataSource = dataTable;
        }

        public override object ContentControl
        {
            get { return uiPivotGrid; }
        }

        public override void SetupColumns()
        {
            // Created here rather than in the designer, with a Custom summary so that
            // uiPivotGrid_CustomSummary computes its cells.
            fieldOLHas = new PivotGridField("OutletHasColumn", PivotArea.DataArea)
            {
                
                SummaryType = PivotSummaryType.Custom
            };

            uiPivotGrid.Fields.AddRange(
                fieldSvName,
                fieldMerchName,
                fieldOLTypeName,
                fieldOLSubTypeName,
                fieldOLName,
                fieldOLDeliveryAddress,
                fieldOLTradingName,
                fieldOLAddress,
                fieldCityName,
                fieldDistrictName,
                fieldOLID,
                fieldOLExternalCode,
                fieldStatus,
                fieldCustName,
                fieldRegionName,
                fieldMerchID,
                fieldMerchStatus,
                fieldAreaName,
                fieldTerritoryType,
                fieldProximityFactor,
                fieldOLHas                
                );

            // fieldSvName is declared in the filter area, and moving it to rows makes the report
            // group by the supervisor name column.
            fieldSvName.Area = PivotArea.RowArea;

            foreach(PivotGridField field in uiPivotGrid.Fields)
            {  
                // Captions are looked up by each field's column name, so every field added above
                // gets relabelled.
                field.Caption = LocalizationProvider.GetText(field.FieldName); 
            }

        }

        #endregion
    }
}
