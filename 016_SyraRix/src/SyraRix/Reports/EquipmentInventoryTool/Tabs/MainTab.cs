using System;
using System.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.CommonTabs;
using SyraRix.Reports.EquipmentInventoryTool.Utility;

namespace SyraRix.Reports.EquipmentInventoryTool.Tabs
{
    /// <summary>
    /// The tab of the inventory tool: the inventory results of the chosen wave in one grid, where a
    /// user with write rights corrects the status, the serial number found and the comment.
    /// </summary>
    class MainTab : XtraTabPage
    {
        private static readonly string[] EditableFields = { "InventoryStatus", "Serial_No_Found", "Comment" };

        private readonly ReportInfo _reportInfo;
        private readonly UserPermissions _userPermissions;
        private DataTable _data;

        public MainTab(ReportInfo reportInfo, UserPermissions userPermissions)
        {
            _reportInfo = reportInfo;
            _userPermissions = userPermissions;
            Text = String.Format("Инвентаризация: {0}", reportInfo.WaveName);
        }

        public MainControl MainControl { get; private set; }

        /// <summary>
        /// True while no loaded row has been changed.
        /// </summary>
        public bool IsDataSaved
        {
            get { return _data == null || _data.GetChanges() == null; }
        }

        public void LoadReport()
        {
            _data = DataProvider.GetMainReportData(_reportInfo);
            _data.AcceptChanges();
            MainControl = new MainControl(_data);
            MainControl.RestoreLayout();
            Controls.Add(MainControl);

            var view = (GridView)MainControl.Grid.MainView;
            var statuses = new RepositoryItemLookUpEdit { DataSource = DataProvider.GetInventoryStatusesList(), DisplayMember = "StatusName", ValueMember = "InventoryStatus_ID" };
            foreach (GridColumn column in view.Columns)
            {
                bool editable = _userPermissions != UserPermissions.Read && Array.IndexOf(EditableFields, column.FieldName) >= 0;
                column.OptionsColumn.AllowEdit = editable;
                if (column.FieldName == "InventoryStatus")
                    column.ColumnEdit = statuses;
                if (column.FieldName == "InvStatusInitial")
                    column.Visible = false;
            }
        }

        /// <summary>
        /// Writes every changed row, then maps the saved results to customers and warehouses.
        /// </summary>
        public void SaveChanges()
        {
            MainControl.Grid.MainView.PostEditor();
            foreach (DataRow row in _data.Rows)
            {
                if (row.RowState != DataRowState.Modified)
                    continue;
                DataProvider.UpdateInventInfo(new InventoryRecord
                {
                    Id = Convert.ToInt32(row["ID"]),
                    InventStatus = Convert.ToByte(row["InventoryStatus"]),
                    CorrectSerialNumber = row["Serial_No_Found"] as string,
                    Comment = row["Comment"] as string
                });
            }
            _data.AcceptChanges();
            DataProvider.PerformMappingForNewlySavedData();
        }

        public void ExportToXls(string path, ExportToType exportType)
        {
            MainControl.Export(path, exportType);
        }
    }
}
