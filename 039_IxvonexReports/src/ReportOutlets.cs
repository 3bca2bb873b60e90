/*
 * Shows a pivot report, filled by a stored procedure, on a tab page, with a header strip that
 * echoes the first four sheet parameters. The parent report control raises refresh, export and
 * close events, and each handler acts only when this page is the selected one. UpdateSheet adds or
 * removes the page depending on whether the settings list has an entry for this tab's id, then
 * loads data. Loading is skipped when the parameters match the last loaded ones, unless it is
 * forced. Exports print a one-row header grid followed by the pivot grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.Common.WaitWindow;
using Ixvonex.Reports.DataAccess;

namespace Ixvonex.Reports
{
    public class ReportOutlets : XtraTabPage, IPrint
    {
        /// <summary>
        /// Static, so it is generated once per process and shared by every instance; UpdateSheet
        /// finds this tab's settings by matching it.
        /// </summary>
        private static Guid tabId = Guid.NewGuid();
        private BaseReportUserControl parent;
        private PivotGridControl pivotGrid = new PivotGridControl();
        private PanelControl headerPanel = new PanelControl();
        private LabelControl lbDateFromHeader = new LabelControl();
        private LabelControl lbDateFrom = new LabelControl();
        private LabelControl lbDateToHeader = new LabelControl();
        private LabelControl lbDateTo = new LabelControl();
        private LabelControl lbChannelHeader = new LabelControl();
        private LabelControl lbChannel = new LabelControl();
        private LabelControl lbStaffLevelHeader = new LabelControl();
        private LabelControl lbStaffLevel = new LabelControl();

        public static Guid TabId { get { return tabId; } }
        public static string TabName { get { return Resource.ReportOutlets; } }
        /// <summary>
        /// Cleared on every FieldAreaChanging and set only after the dialog returns OK, so a
        /// confirmed choice is not asked for again until the next area change starts.
        /// </summary>
        private bool isSet;

        public ReportOutlets(BaseReportUserControl parent)
        {
            this.parent = parent;
            InitializeComponent();

            // The parent raises these events whatever page is selected, so each handler compares
            // selectedPage with this page before doing anything.
            parent.RefreshClick += new BaseReportUserControl.MenuClickHandler(parent_RefreshClick);
            parent.ExportClick += parent_ExportClick;
            parent.CloseClick += parent_CloseClick;

            pivotGrid.FieldAreaChanging += (o, e) => { isSet = false; };
            // Dropping a field into the data area opens the summary-type dialog; if it is
            // cancelled, the field keeps whatever summary type it already had.
            pivotGrid.FieldAreaChanged += (o, e) =>
            {
                if (!isSet && e.Field.Area == PivotArea.DataArea)
                {
                    CustomSummaryType form = new CustomSummaryType();
                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        e.Field.SummaryType = form.SelectedSummaryType;
                        isSet = true;
                    }
                }
            };

            pivotGrid.CellDoubleClick += (o, e) =>
            {
                // Only cells tied to a data field open the dialog.
                if (e.DataField != null)
                {
                    // The dialog starts from the field's current summary type, and Cancel leaves
                    // it unchanged.
                    CustomSummaryType form = new CustomSummaryType(e.DataField.SummaryType);
                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        e.DataField.SummaryType = form.SelectedSummaryType;
                    }
                }
            };

            SetupColumns();
        }

        /// <summary>
        /// The header labels sit left to right, and each x position is the previous position plus
        /// that label's width, all shifted by 75. For example, lbDateToHeader is at 200 + 75 = 275
        /// and is 120 wide, so lbDateTo starts at 320 + 75 = 395. The header panel is added after
        /// the fill-docked grid, so WinForms docks it first on top and the grid fills the space
        /// that remains.
        /// </summary>
        private void InitializeComponent()
        {
            Text = TabName;
            Tag = 0;
            AutoScroll = true;

            pivotGrid.Dock = DockStyle.Fill;
            pivotGrid.OptionsPrint.PrintFilterHeaders = DefaultBoolean.True;
            pivotGrid.OptionsPrint.PrintColumnHeaders = DefaultBoolean.True;
            pivotGrid.OptionsPrint.PrintDataHeaders = DefaultBoolean.True;
            pivotGrid.OptionsPrint.PrintRowHeaders = DefaultBoolean.True;
            pivotGrid.OptionsPrint.PrintHeadersOnEveryPage = true;
            Controls.Add(pivotGrid);

            int xCoordDelta = 75;

            headerPanel.Dock = DockStyle.Top;
            headerPanel.Height = 20;
            headerPanel.Controls.AddRange(new Control[]{lbDateFromHeader, lbDateFrom, lbDateToHeader, lbDateTo, lbChannelHeader, lbChannel, 
                lbStaffLevelHeader, lbStaffLevel});

            lbDateFromHeader.Font = new System.Drawing.Font(lbDateFromHeader.Font, System.Drawing.FontStyle.Bold);
            lbDateFromHeader.Width = 100;
            lbDateFromHeader.Location = new System.Drawing.Point(0 + xCoordDelta, 2);

            lbDateFrom.Width = 100;
            lbDateFrom.Location = new System.Drawing.Point(0 + 100 + xCoordDelta, 2);

            lbDateToHeader.Font = new System.Drawing.Font(lbDateToHeader.Font, System.Drawing.FontStyle.Bold);
            lbDateToHeader.Width = 120;
            lbDateToHeader.Location = new System.Drawing.Point(0 + 200 + xCoordDelta, 2);

            lbDateTo.Width = 100;
            lbDateTo.Location = new System.Drawing.Point(0 + 320 + xCoordDelta, 2);

            lbChannelHeader.Font = new System.Drawing.Font(lbChannelHeader.Font, System.Drawing.FontStyle.Bold);
            lbChannelHeader.Width = 100;
            lbChannelHeader.Location = new System.Drawing.Point(0 + 420 + xCoordDelta, 2);

            lbChannel.Width = 100;
            lbChannel.Location = new System.Drawing.Point(0 + 520 + xCoordDelta, 2);

            lbStaffLevelHeader.Font = new System.Drawing.Font(lbStaffLevelHeader.Font, System.Drawing.FontStyle.Bold);
            lbStaffLevelHeader.Width = 150;
            lbStaffLevelHeader.Location = new System.Drawing.Point(0 + 620 + xCoordDelta, 2);

            lbStaffLevel.Width = 100;
            lbStaffLevel.Location = new System.Drawing.Point(0 + 770 + xCoordDelta, 2);


            Controls.Add(headerPanel);
        }

        /// <summary>
        /// Each field name must match a column of the bound table. The hierarchy and location
        /// fields go to the row area and the rest to the filter area.
        /// </summary>
        private void SetupColumns()
        {
            PivotGridField M4 = new PivotGridField("RM_Name", PivotArea.RowArea);
            M4.Caption = "M4";

            PivotGridField M3 = new PivotGridField("DSM_Name", PivotArea.RowArea);
            M3.Caption = "M3";

            PivotGridField M2 = new PivotGridField("Supervisor_Name", PivotArea.RowArea);
            M2.Caption = "M2";

            PivotGridField M1 = new PivotGridField("MerchName", PivotArea.RowArea);
            M1.Caption = "M1";

            PivotGridField type = new PivotGridField("ActionType_Name", PivotArea.FilterArea);
            type.Caption = "Тип активности";

            PivotGridField actionTemplate = new PivotGridField("Template", PivotArea.FilterArea);
            actionTemplate.Caption = "Шаблон активности";

            PivotGridField actionTemplateId = new PivotGridField("Template_ID", PivotArea.FilterArea);
            actionTemplateId.Caption = "ID шаблона активности";

            PivotGridField actionName = new PivotGridField("Action_Name", PivotArea.FilterArea);
            actionName.Caption = "Активность";

            PivotGridField actionId = new PivotGridField("Action_ID", PivotArea.FilterArea);
            actionId.Caption = "ID акции";

            PivotGridField olId = new PivotGridField("OL_ID", PivotArea.FilterArea);
            olId.Caption = "ТТ";

            PivotGridField olName = new PivotGridField("OLName", PivotArea.FilterArea);
            olName.Caption = "Факт имя";

            PivotGridField olTrName = new PivotGridField("OLTradingName", PivotArea.FilterArea);
            olTrName.Caption = "Юр. имя";

            PivotGridField olAddress = new PivotGridField("OLAddress", PivotArea.FilterArea);
            olAddress.Caption = "Юр. адрес";

            PivotGridField olDelAdress = new PivotGridField("OLDeliveryAddress", PivotArea.FilterArea);
            olDelAdress.Caption = "Факт. адрес";

            PivotGridField month = new PivotGridField("yMonth", PivotArea.FilterArea);
            month.Caption = "Период";

            PivotGridField clientAssigned = new PivotGridField("isAdhered", PivotArea.FilterArea);
            clientAssigned.Caption = "Признак подключения ТТ";

            PivotGridField region = new PivotGridField("Region_name", PivotArea.RowArea);
            region.Caption = "Регион";

            PivotGridField cust = new PivotGridField("Cust_NAME", PivotArea.RowArea);
            cust.Caption = "TC";

            PivotGridField district = new PivotGridField("District_name", PivotArea.RowArea);
            district.Caption = "Область";

            // No field starts in the data area, so values show only once the user drags a field
            // there, which brings up the summary-type dialog.
            pivotGrid.Fields.AddRange(new PivotGridField[] { 
                M4, M3, M2, M1, type, actionTemplate, actionTemplateId, actionName, actionId, olId, olName, olTrName, olAddress, 
                olDelAdress, month, clientAssigned, region, cust, district
            });
        }

        /// <summary>
        /// Only removes the page from the tab control; the event subscriptions stay, so UpdateSheet
        /// can add it back later.
        /// </summary>
        private void parent_CloseClick(object sender, XtraTabPage selectedPage)
        {
            if (selectedPage == this && parent.TabControl.TabPages.Contains(this))
            {
                parent.TabControl.TabPages.Remove(this);
            }
        }

        public void UpdateSheet(List<SheetParamCollection> listSettings)
        {
            // Find returns the first entry with this tab's id, or null when there is none.
            var settings = listSettings.Find(p => p.TabId == TabId);
            if (settings != null)
            {
                if (!parent.TabControl.TabPages.Contains(this))
                {
                    parent.TabControl.TabPages.Add(this);
                }
                // Not forced, so identical parameters leave the grid as it is without a new query.
                UpdateData(settings);
            }
            else
            {
                if (parent.TabControl.TabPages.Contains(this))
                {
                    parent.TabControl.TabPages.Remove(this);
                }
            }
        }

        /// <summary>
        /// There is no default case, so an export type not listed here writes nothing. Each case
        /// builds a fresh document from the current header labels and grid state.
        /// </summary>
        private void parent_ExportClick(object sender, XtraTabPage selectedPage, ExportToType type, string fName)
        {
            if (this != selectedPage)
            {
                return;
            }

            switch (type)
            {
                case ExportToType.PDF:
                    PrepareCompositeLink().PrintingSystem.ExportToPdf(fName, new PdfExportOptions { Compressed = true });
                    break;
                case ExportToType.RTF:
                    PrepareCompositeLink().PrintingSystem.ExportToRtf(fName);
                    break;
                case ExportToType.XLS:
                    PrepareCompositeLink().PrintingSystem.ExportToXls(fName, new XlsExportOptions { SheetName = TabName });
                    break;
                case ExportToType.HTML:
                    PrepareCompositeLink().PrintingSystem.ExportToHtml(fName);
                    break;
                case ExportToType.MHT:
                    PrepareCompositeLink().PrintingSystem.ExportToMht(fName);
                    break;
                case ExportToType.TXT:
                    PrepareCompositeLink().PrintingSystem.ExportToText(fName);
                    break;
                case ExportToType.XLSX:
                    PrepareCompositeLink().PrintingSystem.ExportToXlsx(fName);
                    break;
                case ExportToType.Image:
                    PrepareCompositeLink().PrintingSystem.ExportToImage(fName);
                    break;
                case ExportToType.CSV:
                    PrepareCompositeLink().PrintingSystem.ExportToCsv(fName);
                    break;
            }
        }

        /// <summary>
        /// Builds a new printing system on each call. A throwaway grid with one row and eight
        /// columns holds caption and value pairs for the four header labels. Its column headers are
        /// hidden, so only that row prints above the pivot grid.
        /// </summary>
        public CompositeLink PrepareCompositeLink()
        {
            CompositeLink compositeLink = new CompositeLink(new PrintingSystem());
            GridControl headerGrid = new GridControl();
            GridView headerView = new GridView();
            headerView.OptionsPrint.PrintHeader = false;
            headerGrid.MainView = headerView;
            DataTable headerData = new DataTable();
            List<object> row = new List<object>();

            // Adds eight unnamed columns and one empty placeholder per column, so the row array
            // length matches the column count before the texts are filled in.
            while (headerData.Columns.Count < 8)
            {
                headerData.Columns.Add();
                row.Add("");
            }

            headerData.Rows.Add(row.ToArray());

            headerData.Rows[0][0] = lbDateFromHeader.Text;
            headerData.Rows[0][1] = lbDateFrom.Text;
            headerData.Rows[0][2] = lbDateToHeader.Text;
            headerData.Rows[0][3] = lbDateTo.Text;
            headerData.Rows[0][4] = lbChannelHeader.Text;
            headerData.Rows[0][5] = lbChannel.Text;
            headerData.Rows[0][6] = lbStaffLevelHeader.Text;
            headerData.Rows[0][7] = lbStaffLevel.Text;

            headerGrid.DataSource = headerData;

            // The header grid belongs to the page only while the document is created and is
            // removed right after, so it never stays in the visible layout.
            Controls.Add(headerGrid);

            compositeLink.Links.Add(new PrintableComponentLink() { Component = headerGrid });
            compositeLink.Links.Add(new PrintableComponentLink() { Component = pivotGrid });
            // Links render in the order they were added: the header row first, then the pivot
            // grid.
            compositeLink.CreateDocument();
            Controls.Remove(headerGrid);

            return compositeLink;
        }

        /// <summary>
        /// Forces a reload with the last loaded parameters. It does nothing until a first load has
        /// succeeded, because sheetSettings is still null before then.
        /// </summary>
        private void parent_RefreshClick(object sender, XtraTabPage selectedPage)
        {
            if (this != selectedPage || sheetSettings == null)
            {
                return;
            }
            UpdateData(sheetSettings, true);
        }

        /// <summary>
        /// Set only after the query and binding succeed, so a failed load keeps the previous
        /// parameters and the same request is tried again next time.
        /// </summary>
        private SheetParamCollection sheetSettings;

        private void UpdateData(SheetParamCollection settings)
        {
            UpdateData(settings, false);
        }

        public void UpdateData(SheetParamCollection parameters, bool isForce)
        {
            // The comparison is skipped when the load is forced, so a refresh always queries
            // again.
            if (!isForce && CompareSettings(parameters))
            {
                return;
            }

            WaitManager.StartWait();
            try
            {
                List<SqlParameter> prmtrs = new List<SqlParameter>();

                // Each sheet parameter becomes a SQL parameter with its SqlParamName and Value, in
                // collection order.
                foreach (var param in (List<SheetParam>)parameters)
                {
                    SqlParameter prmtr = new SqlParameter(param.SqlParamName, param.Value);
                    prmtrs.Add(prmtr);
                }

                var ds = DataAccessLayer.ExecuteStoredProcedure("spDW_AU_ReportOutlets_New", prmtrs.ToArray());
            
                pivotGrid.DataSource = ds;
                // Binds the pivot grid to the table named "Table" in the returned data set.
                pivotGrid.DataMember = "Table";
                pivotGrid.BestFit();

                sheetSettings = parameters;

                // The header labels are updated only after a successful load, so exports always
                // describe the data currently shown.
                CreateSettingSection(parameters);
            }
            finally
            {
                // The wait window closes whether the query succeeds or throws.
                WaitManager.StopWait();
            }
        }

        /// <summary>
        /// True when both collections have the same count and every new parameter has a stored one
        /// with the same name and an equal value; order does not matter. A null value equals only
        /// null.
        /// </summary>
        private bool CompareSettings(SheetParamCollection settings)
        {
            // The first load always queries, because nothing is stored yet, as does any change in
            // the number of parameters.
            if (sheetSettings == null || sheetSettings.Count != settings.Count)
            {
                return false;
            }

            foreach (var param in settings)
            {
                // Values are compared with object.Equals, so a boxed int 5 and a boxed long 5 are
                // unequal and count as a change. For example, stored {@a=1, @b=2} against new
                // {@b=2, @a=1} matches.
                if (!sheetSettings.Exists(p => p.SqlParamName.Equals(param.SqlParamName) && object.Equals(p.Value, param.Value)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads positions 0 to 3 as date from, date to, channel and staff level, so the collection
        /// must hold at least four parameters in that order. The texts shown are the display name
        /// and display value, not the SQL name and value.
        /// </summary>
        private void CreateSettingSection(SheetParamCollection dispPar)
        {
            lbDateFromHeader.Text = dispPar[0].DisplayParamName;
            lbDateFrom.Text = dispPar[0].DisplayValue.ToString();

            lbDateToHeader.Text = dispPar[1].DisplayParamName;
            lbDateTo.Text = dispPar[1].DisplayValue.ToString(); 

            lbChannelHeader.Text = dispPar[2].DisplayParamName;
            lbChannel.Text = dispPar[2].DisplayValue.ToString();

            lbStaffLevelHeader.Text = dispPar[3].DisplayParamName;
            lbStaffLevel.Text = dispPar[3].DisplayValue.ToString(); 
        }
    }
}
