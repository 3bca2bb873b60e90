/*
 * Shows and edits which outlets belong to a client. LoadData fills the addresses table from the
 * data provider and tags each row with a status. Codes typed in the text box, or outlets chosen in
 * the filter control, become New rows, and removing a row either drops it or marks it Removed.
 * PocListChanged and AliveAddresses tell other tabs which outlets are current before anything is
 * saved. SaveData later sends only the New and Removed codes, so LoadData must run before
 * SaveData, AddOutlets or RemoveFocusedOutlet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.CommonControls;
using Ixvonex.Reports.BaseReportControl.Utility;
using SyraRix.Reports.Common.ValidationBusinessRules;

namespace SyraRix.Reports.ContractMgmtClients
{
    /// <summary>
    /// The client's addresses (outlets): outlets are added by their codes (a list pasted from the
    /// clipboard) or chosen in the addresses filter (by territory, staff, route or research filter), and removed; the changes are written when the client is saved. Row STATUS holds
    /// an AddressRowStatus.
    /// </summary>
    public class ClientDetailsAddresses : CommonBaseControl
    {
        /// <summary>
        /// Stays null until LoadData runs, and stays null if the provider returns nothing; after
        /// loading it also holds the STATUS and STATUS_NAME columns that LoadData adds.
        /// </summary>
        private DataTable addresses;
        private GridControl gridControl;
        internal GridView gridView;
        internal TextBox textCodes;
        private SimpleButton buttonAdd;
        private SimpleButton buttonRemove;
        internal ManageAddressesList manageAddresses;

        public ClientDetailsAddresses()
        {
            InitializeComponent();
        }

        /// <summary> Set when outlets were added or removed since the common tab last took them into account </summary>
        public bool PocListChanged { get; set; }

        internal DataTable Addresses
        {
            get { return addresses; }
        }

        /// <summary> Code of the first outlet not marked as removed; 0 when there is none </summary>
        public long FirstAddressId
        {
            // FirstOrDefault on a sequence of long gives 0 when every row is Removed or the table
            // is null, and ValidateData treats 0 as no outlet.
            get { return AliveRows.Select(r => Convert.ToInt64(r["OL_ID"])).FirstOrDefault(); }
        }

        private IEnumerable<DataRow> AliveRows
        {
            // Both New and Common rows count as alive; a null table gives an empty sequence, so
            // callers need no null check.
            get { return addresses == null ? new DataRow[0] : addresses.Rows.Cast<DataRow>().Where(r => ConvertEx.ToInt(r["STATUS"]) != (int)AddressRowStatus.Removed); }
        }

        /// <summary> Comma-separated codes of the outlets not marked as removed </summary>
        public string AliveAddresses()
        {
            // For rows 10 Common, 11 Removed and 12 New the result is "10,12"; with no alive rows
            // it is an empty string.
            return string.Join(",", AliveRows.Select(r => Convert.ToString(r["OL_ID"])).ToArray());
        }

        public void LoadData(int clientId, long addressId)
        {
            // A new client (id 0 or less) has no saved outlets, so it falls back to the list for
            // an empty code list and the grid still gets a table to add rows to.
            addresses = clientId > 0 ? DataProvider.GetAddressesList(clientId) : null;
            if (addresses == null)
            {
                addresses = DataProvider.GetAddressesListByOLIDs(string.Empty);
            }
            if (addresses != null)
            {
                // The DefaultValue gives Common to rows made by NewRow until SetStatus overrides
                // it; the provider's table does not have these columns.
                addresses.Columns.Add("STATUS", typeof(byte)).DefaultValue = (byte)AddressRowStatus.Common;
                addresses.Columns.Add("STATUS_NAME", typeof(string));
                foreach (DataRow row in addresses.Rows)
                {
                    SetStatus(row, AddressRowStatus.Common);
                }
                // AcceptChanges keeps the status setup itself from counting as a pending edit of
                // the loaded rows.
                addresses.AcceptChanges();
            }
            gridControl.DataSource = addresses;
            manageAddresses.LoadFilters();
            // The numeric status stays hidden and only STATUS_NAME is shown; the check guards
            // against grids that made no column for it.
            if (gridView.Columns["STATUS"] != null)
            {
                gridView.Columns["STATUS"].Visible = false;
            }
            PocListChanged = false;
        }

        private static void SetStatus(DataRow row, AddressRowStatus status)
        {
            row["STATUS"] = (byte)status;
            // Takes the display name from AddressStatusList, which must hold a row for each status
            // ID because [0] is read without a check.
            row["STATUS_NAME"] = DataProvider.AddressStatusList.Select("ID = " + (int)status)[0]["Name"];
        }

        /// <summary> Adds the outlets whose codes are typed or pasted (separated by commas, spaces or new lines) </summary>
        internal void AddOutlets(string codes)
        {
            // Tokens that are not numbers become -1 and are reported as not found, and duplicates
            // collapse; "101, 102;101 x" gives 101, 102 and -1.
            long[] ids = codes.Split(new[] { ',', ';', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(c => { long id; return long.TryParse(c, out id) ? id : -1; }).Distinct().ToArray();
            // Nothing parsable, or no table loaded, shows the empty-field warning and changes
            // nothing.
            if (ids.Length == 0 || addresses == null)
            {
                XtraMessageBox.Show(string.Format(Resource.FieldEmptyError, Resource.AddAddress), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // All codes are looked up in one call, then each one is matched against the result and
            // against the rows already listed.
            DataTable found = DataProvider.GetAddressesListByOLIDs(string.Join(",", ids.Select(i => i.ToString()).ToArray()));
            var errors = new List<string>();
            foreach (long id in ids)
            {
                // When the lookup returns null, every code ends up in the not-found list.
                DataRow outlet = found == null ? null : found.Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToInt64(r["OL_ID"]) == id);
                DataRow listed = addresses.Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToInt64(r["OL_ID"]) == id);
                if (outlet == null)
                {
                    errors.Add(string.Format(Resource.SaveAddressesErrorOlNotFound, id));
                }
                else if (listed != null)
                {
                    // An outlet removed before saving comes back unchanged.
                    if (ConvertEx.ToInt(listed["STATUS"]) == (int)AddressRowStatus.Removed)
                    {
                        SetStatus(listed, AddressRowStatus.Common);
                    }
                }
                else
                {
                    // Only columns that both tables share are copied, so extra columns in the
                    // lookup result are ignored.
                    DataRow added = addresses.NewRow();
                    foreach (DataColumn column in found.Columns)
                    {
                        if (addresses.Columns.Contains(column.ColumnName))
                        {
                            added[column.ColumnName] = outlet[column];
                        }
                    }
                    SetStatus(added, AddressRowStatus.New);
                    addresses.Rows.Add(added);
                }
            }
            // The box is cleared and the grid refreshed even when some codes failed; those codes
            // are listed in one warning afterwards.
            textCodes.Text = string.Empty;
            Changed();
            if (errors.Count > 0)
            {
                XtraMessageBox.Show(string.Join(Environment.NewLine, errors.ToArray()), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
            if (ConvertEx.ToInt(row["STATUS"]) == (int)AddressRowStatus.New)
            {
                // A New row was never saved, so dropping it keeps it out of SaveData entirely.
                addresses.Rows.Remove(row);
            }
            else
            {
                // A saved row stays in the grid as Removed so that SaveData can send its code for
                // deletion; AddOutlets can bring it back.
                SetStatus(row, AddressRowStatus.Removed);
            }
            Changed();
        }

        private void Changed()
        {
            // Setting the flag lets the common tab know its outlet-dependent figures are stale;
            // the data source is reassigned so the grid shows the changed rows.
            PocListChanged = true;
            gridControl.DataSource = addresses;
            OnUpdateMainView();
        }

        /// <summary> A client needs at least one outlet </summary>
        public ValidateMetadata ValidateData()
        {
            // A client whose outlets are all Removed fails here and names the addresses tab.
            return FirstAddressId > 0 ? new ValidateMetadata(true, null) : new ValidateMetadata(false, Resource.TabAddresses);
        }

        /// <summary>
        /// Writes the added and removed outlets of the client; false (after telling which) when some
        /// outlet could not be given to it.
        /// </summary>
        public bool SaveData(int clientId)
        {
            // For rows 101 New and 205 Removed this sends toAdd "101" and toDelete "205"; Common
            // rows are never sent.
            string toAdd = string.Join(",", addresses.Select("STATUS = " + (int)AddressRowStatus.New).Select(r => Convert.ToString(r["OL_ID"])).ToArray());
            string toDelete = string.Join(",", addresses.Select("STATUS = " + (int)AddressRowStatus.Removed).Select(r => Convert.ToString(r["OL_ID"])).ToArray());
            DataTable result = DataProvider.SaveAddresses(clientId, toAdd, toDelete);
            // A null result gives false without any message.
            if (result == null)
            {
                return false;
            }

            // Each returned row is one outlet that was refused: RESULT 1 gives the not-found
            // message, and any other value gives the engaged message.
            string[] errors = result.Rows.Cast<DataRow>().Select(r => string.Format(
                ConvertEx.ToInt(r["RESULT"]) == 1 ? Resource.SaveAddressesErrorOlNotFound : Resource.SaveAddressesErrorOlEngaged, r["OL_ID"])).ToArray();
            if (errors.Length > 0)
            {
                XtraMessageBox.Show(string.Join(Environment.NewLine, errors), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return errors.Length == 0;
        }

        public override void UpdateControlVisualState()
        {
            // Editing needs read-write access and access to all addresses; the filter's
            // OutletsChosen handler checks buttonAdd.Enabled, so the same rule applies there.
            bool canEdit = MainData.CheckAccessLevel(AccessLevelType.ReadWrite) && MainData.HasAccessToAllAddresses;
            buttonAdd.Enabled = canEdit;
            buttonRemove.Enabled = canEdit;
            textCodes.Enabled = canEdit;
        }

        /// <summary>
        /// The grid and the code entry panel sit inside the filter control's working area, and
        /// outlets chosen in the filter go through AddOutlets just like typed codes.
        /// </summary>
        private void InitializeComponent()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            textCodes = new TextBox { Width = 260 };
            buttonAdd = new SimpleButton { Text = Resource.AddAddress, Width = 120 };
            buttonAdd.Click += (s, e) => AddOutlets(textCodes.Text);
            buttonRemove = new SimpleButton { Text = "Удалить адрес", Width = 120 };
            buttonRemove.Click += (s, e) => RemoveFocusedOutlet();
            buttons.Controls.AddRange(new Control[] { new Label { Text = "Коды ТТ:", AutoSize = true, Margin = new Padding(4, 8, 0, 0) }, textCodes, buttonAdd, buttonRemove });

            gridControl = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(gridControl);
            gridView.OptionsBehavior.Editable = false;
            gridControl.MainView = gridView;
            manageAddresses = new ManageAddressesList { Dock = DockStyle.Fill };
            manageAddresses.OutletsChosen += (s, e) => { if (buttonAdd.Enabled) AddOutlets(e.OutletIds); };
            manageAddresses.WorkingArea.Controls.Add(gridControl);
            manageAddresses.WorkingArea.Controls.Add(buttons);
            Controls.Add(manageAddresses);
            Size = new Size(900, 500);
        }
    }
}
