using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraPivotGrid;

namespace CyvaLia
{
    /// <summary>
    /// The campaign pivot: the chosen campaign's outlets, planned and sold quantities by M4, M3 and SKU; the
    /// layout is read back from the last session and saved on close (ReportOptions).
    /// </summary>
    class AllerelUIControl : XtraUserControl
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
                throw new Exception(ALLERELConst.msgErrorPrepare + " (" + ex.Message + ")", ex);
            }
        }

        private static DataTable Fill(SqlCommand command)
        {
            var table = new DataTable();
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
                command.Parameters.AddWithValue("@Action_ID", ReportOptions.ActionId);
                pivotGrid.DataSource = Fill(command);
            }
            catch (Exception ex)
            {
                throw new Exception(ALLERELConst.msgErrorCreateReport + " (" + ex.Message + ")", ex);
            }
            ReportOptions.reportControl = pivotGrid;
            ReportOptions.LoadOptions();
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
            pivotGrid.Fields.AddRange(
                new PivotGridField("M4", PivotArea.RowArea) { Caption = "M4" },
                new PivotGridField("M3", PivotArea.RowArea) { Caption = "M3" },
                new PivotGridField("M2", PivotArea.FilterArea) { Caption = "M2" },
                new PivotGridField("Channel", PivotArea.FilterArea) { Caption = "Канал" },
                new PivotGridField("OutletName", PivotArea.FilterArea) { Caption = "Точка" },
                new PivotGridField("SKU", PivotArea.ColumnArea) { Caption = "SKU" },
                new PivotGridField("PlanQty", PivotArea.DataArea) { Caption = "План" },
                new PivotGridField("FactQty", PivotArea.DataArea) { Caption = "Факт" });
            Controls.Add(pivotGrid);
            Name = "AllerelUIControl";
            Size = new System.Drawing.Size(900, 500);
            pivotGrid.EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
