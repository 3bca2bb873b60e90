/*
 * Keeps one of a contract's two outlet lists in memory and writes its changes once the contract
 * has been saved. LoadData fetches the rows, gives them STATUS and STATUS_NAME columns and marks
 * them all kept. Adding and removing only change STATUS or the rows, and every change rebinds the
 * grid and reloads the available outlets. LoadAvailable also reads OtherList, so both lists of a
 * contract should be linked through OtherList before loading for either to exclude the other's
 * outlets. SecondStageSave then sends the added and removed OL_IDs and the new comments;
 * IsSecondStepRequired tells whether there is anything to send.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.CommonControls;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// The contract's outlets (promotional, or the control group): outlets of the client are added
    /// and removed here, their comments set, and all written in the second saving step, once the
    /// contract has its id.
    /// Row STATUS holds the codes of DataProvider.AddressStatusTable: 2 kept, 1 added, 9 removed.
    /// </summary>
    public class ContractDetailsAddresses : CommonBaseControl, ITwoStepSavingControl
    {
        private const int StatusCommon = 2;
        private const int StatusInserted = 1;
        private const int StatusDeleted = 9;

        private readonly bool isControlGroup;
        private GridControl gridControl;
        internal GridView gridView;
        private GridControl gridAvailable;
        internal GridView viewAvailable;
        private SimpleButton buttonAdd;
        private SimpleButton buttonRemove;
        internal ManageAddressesList manageAddresses;
        internal TextBox textComment;
        private SimpleButton buttonComment;
        /// <summary>
        /// Rows whose comment was set since the last load or save; a row commented twice is listed
        /// twice and written twice.
        /// </summary>
        private readonly System.Collections.Generic.List<DataRow> commented = new System.Collections.Generic.List<DataRow>();
        private DataTable addresses;

        public ContractDetailsAddresses(bool isControlGroup)
        {
            this.isControlGroup = isControlGroup;
            InitializeComponent();
        }

        public GridControl GridControl
        {
            get { return gridControl; }
        }

        /// <summary>
        /// Set by every add, remove and comment; cleared by LoadData and SecondStageSave.
        /// </summary>
        public bool IsSecondStepRequired { get; set; }

        /// <summary> The other list of the contract (the control group for the promotional outlets and back) </summary>
        internal ContractDetailsAddresses OtherList { get; set; }

        internal DataTable Addresses
        {
            get { return addresses; }
        }

        internal DataTable AvailableOutlets
        {
            get { return gridAvailable.DataSource as DataTable; }
        }

        /// <summary> Outlets of the contract not marked as removed </summary>
        internal DataRow[] AliveAddresses
        {
            // Kept and added rows; an empty array when nothing is loaded, so callers need no null
            // check.
            get { return addresses == null ? new DataRow[0] : addresses.Select("STATUS <> " + StatusDeleted); }
        }

        public override void LoadData()
        {
            // A contract without an id yet, or a failed read, falls back to the outlet query by
            // ids with no ids, using the planned signing date, term and channel.
            addresses = MainData.ContractId > 0 ? DataProvider.GetAddressesList(MainData.ContractId, isControlGroup) : null;
            if (addresses == null)
            {
                addresses = DataProvider.GetAddressesListByOLIDs(string.Empty, MainData.DateSignPlanned, MainData.ContractTerm, (int)MainData.Channel);
            }
            if (addresses != null)
            {
                // A STATUS column from the data is reused; a new one defaults to kept for rows
                // added later.
                if (!addresses.Columns.Contains("STATUS"))
                {
                    addresses.Columns.Add("STATUS", typeof(int)).DefaultValue = StatusCommon;
                }
                addresses.Columns.Add("STATUS_NAME", typeof(string));
                // Every loaded row starts as kept whatever STATUS it came with, and AcceptChanges
                // then marks the table unchanged.
                foreach (DataRow row in addresses.Rows)
                {
                    row["STATUS"] = StatusCommon;
                    SetStatusName(row);
                }
                addresses.AcceptChanges();
            }
            gridControl.DataSource = addresses;
            commented.Clear();
            IsSecondStepRequired = false;
            manageAddresses.Channel = (int)MainData.Channel;
            manageAddresses.LoadFilters();
            LoadAvailable();

            // Editing needs write access and, for a saved contract, a positive answer from
            // GetHasAccessToAddresses; a new contract needs only the write access.
            bool canEdit = MainData.CheckAccessLevel(AccessLevelType.ReadWrite)
                           && (MainData.ContractId <= 0 || DataProvider.GetHasAccessToAddresses(MainData.ContractId) > 0);
            buttonAdd.Enabled = canEdit;
            buttonRemove.Enabled = canEdit;
            buttonComment.Enabled = canEdit;
        }

        /// <summary> Sets the comment of the focused outlet, written when the contract is saved </summary>
        internal void CommentFocusedOutlet(string comment)
        {
            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
            // Without a focused row or a COMMENT column nothing changes and no save step is
            // requested.
            if (row == null || !addresses.Columns.Contains("COMMENT"))
            {
                return;
            }
            row["COMMENT"] = comment;
            commented.Add(row);
            IsSecondStepRequired = true;
        }

        /// <summary> The client's outlets of the contract's channel that are on neither list of the contract (this one and the other's too) </summary>
        private void LoadAvailable()
        {
            // Each list is sent as comma-separated OL_IDs of its non-removed rows, in the order
            // promotional then control group whichever list this is. With promotional 101,102 and
            // control group 201, both lists call with ("101,102", "201").
            string listed = string.Join(",", AliveAddresses.Select(r => Convert.ToString(r["OL_ID"])).ToArray());
            string other = OtherList == null ? string.Empty : string.Join(",", OtherList.AliveAddresses.Select(r => Convert.ToString(r["OL_ID"])).ToArray());
            gridAvailable.DataSource = DataProvider.GetClientOutlets(MainData.ClientId, (int)MainData.Channel,
                isControlGroup ? other : listed, isControlGroup ? listed : other);
            // The other list's available outlets are refreshed too, when it has loaded them, so an
            // outlet taken here leaves that list at once.
            if (OtherList != null && OtherList.gridAvailable.DataSource != null)
            {
                OtherList.gridAvailable.DataSource = DataProvider.GetClientOutlets(MainData.ClientId, (int)MainData.Channel,
                    isControlGroup ? other : listed, isControlGroup ? listed : other);
            }
        }

        private static void SetStatusName(DataRow row)
        {
            // A STATUS missing from AddressStatusTable leaves the name DBNull.
            DataRow status = DataProvider.AddressStatusTable.Select("ID = " + ConvertEx.ToInt(row["STATUS"])).FirstOrDefault();
            row["STATUS_NAME"] = status != null ? status["Name"] : DBNull.Value;
        }

        /// <summary> Adds the focused available outlet, with its data for the contract's start and term </summary>
        internal void AddFocusedOutlet()
        {
            DataRow outlet = viewAvailable.GetDataRow(viewAvailable.FocusedRowHandle);
            // No focused outlet, or no loaded list, changes nothing.
            if (outlet == null || addresses == null)
            {
                return;
            }

            AddOutlet(outlet);
            IsSecondStepRequired = true;
            gridControl.DataSource = addresses;
            LoadAvailable();
        }

        /// <summary>
        /// Adds the outlets chosen in the addresses filter that are available (the client's, on
        /// neither list); tells which were not.
        /// </summary>
        internal void AddChosenOutlets(string outletIds)
        {
            DataTable available = AvailableOutlets;
            if (addresses == null || available == null)
            {
                return;
            }

            var skipped = new System.Collections.Generic.List<string>();
            // Ids are compared as exact text with OL_ID, so each must appear in the argument as it
            // does in the available table. With 5,7 given and only 5 available, 5 is added and 7
            // is reported.
            foreach (string id in outletIds.Split(','))
            {
                DataRow outlet = available.Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToString(r["OL_ID"]) == id);
                if (outlet == null)
                {
                    skipped.Add(id);
                }
                else
                {
                    AddOutlet(outlet);
                    IsSecondStepRequired = true;
                }
            }
            // The grids are refreshed once after all adds; the available table is not reloaded
            // inside the loop.
            gridControl.DataSource = addresses;
            LoadAvailable();
            if (skipped.Count > 0)
            {
                XtraMessageBox.Show("ТТ не клиента, другого канала или уже в договоре: " + string.Join(", ", skipped.ToArray()),
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void AddOutlet(DataRow outlet)
        {
            // An existing row with the same OL_ID is reused rather than duplicated; as available
            // outlets are on neither list, such a row is one marked removed.
            DataRow removed = addresses.Rows.Cast<DataRow>().FirstOrDefault(r => Equals(Convert.ToString(r["OL_ID"]), Convert.ToString(outlet["OL_ID"])));
            if (removed != null)
            {
                // An outlet removed before saving comes back unchanged.
                removed["STATUS"] = StatusCommon;
                SetStatusName(removed);
            }
            else
            {
                // The outlet's data is read for the contract's planned signing date, term and
                // channel; no data adds nothing, and only columns the list has are copied.
                DataTable data = DataProvider.GetAddressesListByOLIDs(Convert.ToString(outlet["OL_ID"]), MainData.DateSignPlanned, MainData.ContractTerm, (int)MainData.Channel);
                if (data == null)
                {
                    return;
                }
                foreach (DataRow row in data.Rows)
                {
                    DataRow added = addresses.NewRow();
                    foreach (DataColumn column in data.Columns)
                    {
                        if (addresses.Columns.Contains(column.ColumnName))
                        {
                            added[column.ColumnName] = row[column];
                        }
                    }
                    // New rows are marked added so that SecondStageSave sends them for insertion.
                    added["STATUS"] = StatusInserted;
                    SetStatusName(added);
                    addresses.Rows.Add(added);
                }
            }
        }

        /// <summary> An added outlet is dropped; a saved one is marked for removal </summary>
        internal void RemoveFocusedOutlet()
        {
            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
            if (row == null)
            {
                return;
            }

            // A row added since the last save was never written, so it is dropped and becomes
            // detached; a saved row stays, marked removed, so that its deletion can be sent.
            if (ConvertEx.ToInt(row["STATUS"]) == StatusInserted)
            {
                addresses.Rows.Remove(row);
            }
            else
            {
                row["STATUS"] = StatusDeleted;
                SetStatusName(row);
            }
            IsSecondStepRequired = true;
            gridControl.DataSource = addresses;
            LoadAvailable();
        }

        /// <summary> A contract needs outlets; the control group may stay empty </summary>
        public override string ValidateData()
        {
            // Only the promotional list must keep at least one non-removed outlet; the returned
            // text is the error, and null means valid.
            if (!isControlGroup && AliveAddresses.Length == 0)
            {
                return Resource.CantSaveContractWithoutAddresses;
            }
            return null;
        }

        public void SecondStageSave()
        {
            // For rows 101 added, 102 removed and 103 kept, this sends toInsert 101 and toDelete
            // 102; kept rows are not sent. The contract id must already exist, hence the second
            // step.
            string toInsert = string.Join(",", addresses.Select("STATUS = " + StatusInserted).Select(r => Convert.ToString(r["OL_ID"])).ToArray());
            string toDelete = string.Join(",", addresses.Select("STATUS = " + StatusDeleted).Select(r => Convert.ToString(r["OL_ID"])).ToArray());
            DataProvider.SetPocAddressesList(MainData.ContractId, isControlGroup, toInsert, toDelete);
            // Comments of rows dropped or marked removed in the meantime are skipped.
            foreach (DataRow row in commented.Where(r => r.RowState != DataRowState.Detached && ConvertEx.ToInt(r["STATUS"]) != StatusDeleted))
            {
                DataProvider.SetOutletComment(MainData.ContractId, Convert.ToInt64(row["OL_ID"]), Convert.ToString(row["COMMENT"]));
            }
            commented.Clear();
            IsSecondStepRequired = false;
        }

        /// <summary> Removed outlets are left out of the export </summary>
        public void PrepareToExport()
        {
            // A filtered view hides removed rows while exporting; RestoreAfterExport rebinds the
            // full table.
            gridControl.DataSource = addresses == null ? null : new DataView(addresses) { RowFilter = "STATUS <> " + StatusDeleted };
        }

        public void RestoreAfterExport()
        {
            gridControl.DataSource = addresses;
        }

        /// <summary>
        /// Each grid panel gets its bar added after the grid, so WinForms docks the bar first at
        /// the top and the Fill grid takes the rest. Outlets chosen in the addresses filter are
        /// added only while the add button is enabled, that is, while LoadData allowed editing.
        /// </summary>
        private void InitializeComponent()
        {
            // The two grids side by side, each half of the default width 150 and so of any width.
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Vertical, SplitterDistance = 75 };
            var commentBar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            textComment = new TextBox { Width = 250 };
            buttonComment = new SimpleButton { Text = "Комментарий ТТ", Width = 120 };
            buttonComment.Click += (s, e) => CommentFocusedOutlet(textComment.Text);
            commentBar.Controls.AddRange(new Control[] { new Label { Text = "Комментарий:", AutoSize = true, Margin = new Padding(3, 8, 0, 0) }, textComment, buttonComment });
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            buttonAdd = new SimpleButton { Text = "Добавить ТТ", Width = 110 };
            buttonAdd.Click += (s, e) => AddFocusedOutlet();
            buttonRemove = new SimpleButton { Text = "Удалить ТТ", Width = 110 };
            buttonRemove.Click += (s, e) => RemoveFocusedOutlet();
            buttons.Controls.AddRange(new Control[] { buttonRemove, buttonAdd, new Label { Text = "Доступные ТТ клиента:", AutoSize = true, Margin = new Padding(12, 8, 0, 0) } });
            gridControl = CreateGrid(split.Panel1, DockStyle.Fill, false, out gridView);
            split.Panel1.Controls.Add(commentBar);
            gridAvailable = CreateGrid(split.Panel2, DockStyle.Fill, false, out viewAvailable);
            split.Panel2.Controls.Add(buttons);
            gridAvailable.BringToFront();
            manageAddresses = new ManageAddressesList { Dock = DockStyle.Fill };
            manageAddresses.OutletsChosen += (s, e) => { if (buttonAdd.Enabled) AddChosenOutlets(e.OutletIds); };
            manageAddresses.WorkingArea.Controls.Add(split);
            Controls.Add(manageAddresses);
        }
    }
}
