/*
 * Base for report controls that display one content control, either a pivot grid or a grid, filled
 * from the report parameters. A host sets the dates, the merchandiser and supervisor lists and
 * ParentTabPage, then calls PopulateReport. That call shows a wait indicator, has the subclass
 * load data through PopulateReportEngine, keeps a pivot grid's layout across the reload, and
 * builds the header section from SheetParamCollection. Subclasses supply the content control, the
 * report type and the field setup, picking what they need from the shared pivot fields and grid
 * columns declared here.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using Ixvonex.Reports.SVReport;
using Ixvonex.Reports.SVReport.UserControls.Contracts;
using Ixvonex.Reports.BaseReportControl;
using DevExpress.XtraTab;
using Ixvonex.Reports.Common.WaitWindow;
using System.IO;
using Ixvonex.Reports.BaseReportControl.Utility;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SyraRix.Reports.DataProvider.Entities;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraGrid.Columns;
using Ixvonex.Reports.Common;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using Ixvonex.Reports.DataProvider.Entities;
using Ixvonex.Reports.ModelDataProvider.Entities;

namespace Ixvonex.Reports.UserControls
{
    public abstract class ReportBase : XtraUserControl, IReportParams
    {
        /// <summary>
        /// Header grid and view are null before the first PopulateReport and are passed by ref, so
        /// the header helper can create or reuse them across calls.
        /// </summary>
        private GridControl headerGridControl;
        private GridView headerGridView;

        /// <summary>
        /// Called by PopulateReport, which adds wait handling and layout preservation around it.
        /// Implementations load data with the report parameters and bind it to ContentControl.
        /// </summary>
        protected abstract void PopulateReportEngine();

        #region common columns fields Declarations
        /// <summary>
        /// Shared grid columns carry only a Name. Subclasses built on a GridControl add the ones
        /// they need.
        /// </summary>
        protected GridColumn MerchandiserName = new GridColumn()
        {
            Name = "MerchandiserNameColumn",
        };
        protected GridColumn OutletAddress = new GridColumn()
        {
            Name = "OutletAddressColumn",
        };
        protected GridColumn OutletDeliveryAddress = new GridColumn()
        {
            Name = "OutletDeliveryAddressColumn",
        };
        protected GridColumn OutletExternalCode = new GridColumn()
        {
            Name = "OutletExternalCodeColumn",
        };
        protected GridColumn OutletID = new GridColumn()
        {
            Name = "OutletIDColumn",
        };
        protected GridColumn OutletName = new GridColumn()
        {
            Name = "OutletNameColumn",
        };
        protected GridColumn OutletStatus = new GridColumn()
        {
            Name = "OutletStatusColumn",
        };
        protected GridColumn OutletSubtype = new GridColumn()
        {
            Name = "OutletSubTypeColumn",
        };
        protected GridColumn OutletTradingName = new GridColumn()
        {
            Name = "OutletTradingNameColumn",
        };
        protected GridColumn OutletType = new GridColumn()
        {
            Name = "OutletTypeColumn",
        };
        protected GridColumn SupervisorName = new GridColumn()
        {
            Name = "SupervisorNameColumn",
        };
        /// <summary>
        /// Shared pivot fields, with a separate set for each control instance, and a subclass adds
        /// the ones it uses in SetupColumns. Some fields bind the same column under different names
        /// or default areas, for example fieldSupervisorName in rows and fieldSvName in filters,
        /// fieldCustName and fieldCustomerName, or fieldOLCode and fieldOLExternalCode.
        /// </summary>
        protected PivotGridField fieldAreaName = new PivotGridField("AreaNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldCityName = new PivotGridField("CityNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldCustName = new PivotGridField("CustomerNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldCustomerName = new PivotGridField("CustomerNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldDistrictName = new PivotGridField("DistrictNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldMerchID = new PivotGridField("MerchandiserIDColumn", PivotArea.FilterArea);
        protected PivotGridField fieldMerchName = new PivotGridField("MerchandiserNameColumn", PivotArea.RowArea);
        protected PivotGridField fieldMerchStatus = new PivotGridField("MerchandiserStatusColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLAddress = new PivotGridField("OutletAddressColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLCardDate = new PivotGridField("OutletCardDateColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLCity = new PivotGridField("CityNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLCode = new PivotGridField("OutletExternalCodeColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLComments = new PivotGridField("CommentsColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLDeliveryAddress = new PivotGridField("OutletDeliveryAddressColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLExternalCode = new PivotGridField("OutletExternalCodeColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLID = new PivotGridField("OutletIDColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLName = new PivotGridField("OutletNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLStatus = new PivotGridField("OutletStatusColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLSubTypeName = new PivotGridField("OutletSubTypeColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLTradingName = new PivotGridField("OutletTradingNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldOLTypeName = new PivotGridField("OutletTypeColumn", PivotArea.FilterArea);
        protected PivotGridField fieldPackingCapacity = new PivotGridField("PackingCapacityColumn", PivotArea.FilterArea);
        protected PivotGridField fieldPackingType = new PivotGridField("PackingTypeColumn", PivotArea.FilterArea);
        protected PivotGridField fieldPopulation = new PivotGridField("PopulationColumn", PivotArea.FilterArea);
        protected PivotGridField fieldProductCnName = new PivotGridField("ProductCnNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldProductGroupName = new PivotGridField("ProductGroupNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldProductID = new PivotGridField("ProductIDColumn", PivotArea.FilterArea);
        protected PivotGridField fieldProductName = new PivotGridField("ProductNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldProductTypeName = new PivotGridField("ProductTypeNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldProximityFactor = new PivotGridField("ProximityFactorColumn", PivotArea.FilterArea);
        protected PivotGridField fieldRegionName = new PivotGridField("RegionNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldStatus = new PivotGridField("OutletStatusColumn", PivotArea.FilterArea);
        protected PivotGridField fieldSupervisorName = new PivotGridField("SupervisorNameColumn", PivotArea.RowArea);
        protected PivotGridField fieldSvName = new PivotGridField("SupervisorNameColumn", PivotArea.FilterArea);
        protected PivotGridField fieldTerritoryType = new PivotGridField("TerritoryTypeColumn", PivotArea.FilterArea);
        protected PivotGridField fieldUnitName = new PivotGridField("UnitNameColumn", PivotArea.FilterArea);
        #endregion common columns fields Declarations  
        /// <summary>
        /// Subclasses register their pivot fields or grid columns on the content control here and
        /// set their areas and captions.
        /// </summary>
        public abstract void SetupColumns();

        /// <summary>
        /// Gets the type of report.
        /// </summary>
        /// <value>The type of report.</value>
        public abstract ReportType RepType { get; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The application skin is applied only to content controls that support look and feel.
            // Other controls keep their own appearance.
            if (ContentControl is ISupportLookAndFeel)
            {
                var c = ContentControl as ISupportLookAndFeel;
                c.LookAndFeel.Assign(SettingProvider.SkinStyle);

            }
        }

        #region Implementation of IReportParams               

        /// <summary>
        /// Gets or sets the report start date.
        /// </summary>
        /// <value>The report start date.</value>
        public DateTime ReportStartDate { get; set; }

        /// <summary>
        /// Gets or sets the report end date.
        /// </summary>
        /// <value>The report end date.</value>
        public DateTime ReportEndDate { get; set; }

        /// <summary>
        /// Gets or sets the merchandiser collection.
        /// </summary>
        /// <value>The merchandiser collection.</value>
        public List<Merchandiser> MerchandiserCollection { get; set; }

        /// <summary>
        /// Gets or sets the supervisor collection.
        /// </summary>
        /// <value>The supervisor collection.</value>
        public List<Supervisor> SupervisorCollection { get; set; }

        /// <summary>
        /// Populates the report.
        /// </summary>
        public void PopulateReport()
        {
            // Every StartWait is matched by StopWait in the finally block, even when loading or
            // the header step throws.
            WaitManager.StartWait();
            try
            {
                /* hack with saving pivot may cause to provide valid GUI layout when populating the grid from scratch*/

                if (ContentControl is PivotGridControl)
                {
                    var pivotGrid = ContentControl as PivotGridControl;

                    // The full layout, including all column options, is saved before the reload
                    // and restored after it. This lets the field areas, order and options a user
                    // arranged survive the new data source.
                    MemoryStream stream = new MemoryStream();
                    PivotGridOptionsLayout options = new PivotGridOptionsLayout();
                    options.Columns.StoreAllOptions = true;
                    options.StoreAllOptions = true;
                    pivotGrid.SaveLayoutToStream(stream, options);


                    // Binding a new data table inside this block is what the saved layout protects
                    // against.
                    PopulateReportEngine();


                    // Saving leaves the stream positioned after the written data, so it is rewound
                    // before restoring reads it.
                    stream.Seek(0, SeekOrigin.Begin);


                    pivotGrid.RestoreLayoutFromStream(stream, options);
                }

                // A plain grid is reloaded without any layout handling. A content control of any
                // other type is not loaded at all, though the header section below is still built.
                if (ContentControl is GridControl)
                    PopulateReportEngine();

                // Runs after the data is loaded and reads SheetParamCollection, which uses
                // ParentTabPage, so the tab page must be set before PopulateReport is called.
                TabOperationHelper.CreateSettingSection(ParentTabPage, SheetParamCollection, ref headerGridControl, ref headerGridView);
            }
            finally
            {
                WaitManager.StopWait();                
            }
        }

        /// <summary>
        /// Gets the sheet param collection.
        /// </summary>
        /// <value>The sheet param collection.</value>
        public SheetParamCollection SheetParamCollection
        {
            get
            {
                // Builds three rows: a blank spacer, then the start and end dates, formatted with
                // the current culture's short date pattern.
                SheetParamCollection collection = new SheetParamCollection
                                                      {
                                                          new SheetParam {DisplayParamName = " ", DisplayValue = " "},
                                                          new SheetParam {DisplayParamName = "Период c", DisplayValue = ReportStartDate.ToShortDateString()},
                                                          new SheetParam {DisplayParamName = "по", DisplayValue = ReportEndDate.ToShortDateString()}
                                                      };

                // The header title is the tab caption, so reading this property throws a
                // NullReferenceException while ParentTabPage is null.
                collection.MainHeader = ParentTabPage.Text;

                return collection;
            }
        }
        #endregion

        #region IReportBase Members

        /// <summary>
        /// Gets the type of the content control.
        /// </summary>
        /// <value>The type of the content control.</value>
        public abstract object ContentControl { get; }


        /// <summary>
        /// Gets or sets the parent tab page.
        /// </summary>
        /// <value>The parent tab page.</value>
        public XtraTabPage ParentTabPage { get; set; }
        #endregion


        #region IReportBase Members

        /// <summary>
        /// Gets the header grid.
        /// </summary>
        /// <value>The header grid.</value>
        public GridControl HeaderGrid
        {
            // Exposes the grid built by PopulateReport's header step. It is null before the first
            // call.
            get { return headerGridControl; }
        }

        #endregion


        #region IReportParams Members

        public virtual bool ExportHeaderGrid
        {
            // Returns true by default, and a subclass can override it to keep the header grid out
            // of the export.
            get { return true; }
        }

        #endregion
    }
}
