/*
 * Manages the outlets of one activity. Outlets are added from typed codes or from the outlets
 * chosen in the filter, deleted by grid selection, and given a status in bulk. Each action calls
 * DataProvider, shows an error when one comes back, and reloads either itself or the owner.
 * Channel lists and lookup combos are loaded once; the grid is reloaded on every LoadData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.CommonControls;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// Outlets (addresses) of an activity: added by a list of outlet ids with a comment, or chosen in the
    /// addresses filter (by territory and staff, route or research filter) of the activity's channel, deleted by
    /// selection; a confirmed outlet is kept, as the procedure answers. The selected outlets are given
    /// an activation status and a decline reason.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ActivityDetailsAddresses : CommonBaseControl
    {
        private readonly ActivityDetailsControl owner;
        private GridControl gridControl;
        internal GridView gridView;
        internal TextBox textOutlets, textComment;
        internal ComboBox comboStatus, comboReason;
        internal ManageAddressesList manageAddresses;
        internal EditPanel panel;
        private SimpleButton buttonAdd, buttonDelete, buttonStatus;
        /// <summary>
        /// The grid filter held aside between PrepareToExport and RestoreAfterExport.
        /// </summary>
        private string savedFilter;

        public ActivityDetailsAddresses(ActivityDetailsControl owner)
        {
            this.owner = owner;
            InitializeComponent();
        }

        public GridControl Grid
        {
            get { return gridControl; }
        }

        public void LoadData()
        {
            // The combos and filters are filled only on the first load.
            if (comboStatus.DataSource == null)
            {
                SetList(comboStatus, DataProvider.GetActivationStatuses(), "ActivationStatus_ID", "ActivationStatusName");
                DataTable reasons = DataProvider.GetDeclineReasons();
                // The first choice is no reason.
                reasons.Rows.InsertAt(reasons.NewRow(), 0);
                SetList(comboReason, reasons, "DeclineReason_ID", "DeclineReasonName");
                // The channel is set before the filters load, so they load for the activity's
                // channel; owner.controlCommon must be loaded by then.
                manageAddresses.Channel = owner.controlCommon.ChanelId;
                manageAddresses.LoadFilters();
            }
            gridControl.DataSource = DataProvider.GetActivityAddresses(owner.ActivityId, false);
            WasControlLoaded = true;
        }

        /// <summary> Adds the outlets of a list separated by commas, spaces or new lines </summary>
        internal AddressDTO AddAddresses(string outlets, string comment)
        {
            var dto = new AddressDTO { Data = new AddressesInformation { Comment = comment } };
            // Splits on commas, semicolons, spaces, tabs and line breaks and drops empty parts.
            // For example, "12, 15;\n20" gives "12", "15" and "20".
            dto.AddressesList = outlets.Split(new[] { ',', ' ', ';', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            DataProvider.AddAddresses(owner.ActivityId, dto, false);
            // The owner is told after every add, whatever the DTO reports.
            owner.OutletsChanged();
            return dto;
        }

        internal AddressDTO DeleteAddresses(List<string> outlets)
        {
            // Here the ids go inside Data, while AddAddresses puts them in the DTO's own list.
            var dto = new AddressDTO { Data = new AddressesInformation { AddressesList = outlets } };
            DataProvider.DeleteAddresses(owner.ActivityId, dto, true);
            owner.OutletsChanged();
            return dto;
        }

        /// <summary> Gives the known outlets of the list the status and the reason (0: none) </summary>
        internal ErrorableDTO SetStatus(List<string> outlets, int statusId, int reasonId)
        {
            // Only outlets the activity already has come back, so other ids get no row and are
            // left out.
            DataTable known = DataProvider.GetAddressesListByOLIDs(owner.ActivityId, string.Join(",", outlets));
            var xml = new StringBuilder("<root>");
            foreach (DataRow row in known.Rows)
            {
                // Each row looks like
                // <row><OL_id>5</OL_id><ActivationStatus_ID>2</ActivationStatus_ID><DeclineReason_ID></DeclineReason_ID></row>.
                // A reason of 0 or less gives an empty reason element.
                xml.Append("<row><OL_id>").Append(row["OL_id"]).Append("</OL_id><ActivationStatus_ID>").Append(statusId)
                   .Append("</ActivationStatus_ID><DeclineReason_ID>").Append(reasonId > 0 ? reasonId.ToString() : string.Empty)
                   .Append("</DeclineReason_ID></row>");
            }
            var dto = new ErrorableDTO();
            DataProvider.UpdateAddresses(owner.ActivityId, DataProvider.ToSqlXml(xml.Append("</root>").ToString()), dto);
            LoadData();
            return dto;
        }

        private List<string> SelectedOutlets()
        {
            // Group rows have no DataRow and are dropped; the ids are read from OL_id.
            return gridView.GetSelectedRows().Select(h => gridView.GetDataRow(h)).Where(r => r != null)
                .Select(r => ConvertEx.ToString(r["OL_id"])).ToList();
        }

        public void PrepareToExport()
        {
            // Clears the filter so an export takes every row. RestoreAfterExport must follow to
            // put it back.
            savedFilter = gridView.ActiveFilterString;
            gridView.ActiveFilterString = string.Empty;
        }

        public void RestoreAfterExport()
        {
            gridView.ActiveFilterString = savedFilter;
        }

        private void ShowResult(ErrorableDTO dto)
        {
            // Only errors are shown; a success is silent.
            if (dto.HasError)
            {
                XtraMessageBox.Show(dto.ErrorDescription, Resource.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Builds the edit panel and the grid inside the filter's working area. Adding with an
        /// empty code box is refused. Deleting needs selected rows and a confirmation. Outlets
        /// chosen in the filter are added only while the panel is not read-only.
        /// </summary>
        private void InitializeComponent()
        {
            panel = new EditPanel { Dock = DockStyle.Top, Height = 64, Padding = new Padding(4) };
            textOutlets = new TextBox { Width = 220 };
            textComment = new TextBox { Width = 200 };
            buttonAdd = new SimpleButton { Text = "Добавить ТТ", Width = 100 };
            buttonAdd.Click += (s, e) =>
            {
                if (textOutlets.Text.Trim().Length == 0)
                {
                    XtraMessageBox.Show(Resource.FieldEmptyError, Resource.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                ShowResult(AddAddresses(textOutlets.Text, textComment.Text));
            };
            buttonDelete = new SimpleButton { Text = "Удалить ТТ", Width = 100 };
            buttonDelete.Click += (s, e) =>
            {
                var ids = SelectedOutlets();
                if (ids.Count > 0 && XtraMessageBox.Show(Resource.DeleteConfirmation, Resource.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ShowResult(DeleteAddresses(ids));
                }
            };
            comboStatus = new ComboBox { Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
            comboReason = new ComboBox { Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            buttonStatus = new SimpleButton { Text = "Изменить статус", Width = 120 };
            buttonStatus.Click += (s, e) =>
            {
                var ids = SelectedOutlets();
                if (ids.Count > 0)
                {
                    ShowResult(SetStatus(ids, ConvertEx.ToInt(comboStatus.SelectedValue), ConvertEx.ToInt(comboReason.SelectedValue)));
                }
            };
            panel.Controls.AddRange(new Control[] {
                ActivityListControl.Caption("Коды ТТ"), textOutlets, ActivityListControl.Caption("Комментарий"), textComment, buttonAdd, buttonDelete,
                ActivityListControl.Caption("Статус выбранных ТТ"), comboStatus, ActivityListControl.Caption("Причина отказа"), comboReason, buttonStatus });
            panel.SetFlowBreak(buttonDelete, true);

            gridControl = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(gridControl);
            gridView.OptionsBehavior.Editable = false;
            gridControl.MainView = gridView;
            // The outlets chosen in the filter are added as typed codes are, with the comment typed.
            manageAddresses = new ManageAddressesList { Dock = DockStyle.Fill };
            manageAddresses.OutletsChosen += (s, e) =>
            {
                if (!panel.ReadOnly) ShowResult(AddAddresses(e.OutletIds, textComment.Text));
            };
            manageAddresses.WorkingArea.Controls.Add(gridControl);
            manageAddresses.WorkingArea.Controls.Add(panel);
            Controls.Add(manageAddresses);
        }

        private static void SetList(ComboBox combo, DataTable list, string valueMember, string displayMember)
        {
            // The members are set before the data source, so the list binds with them from the
            // start.
            combo.DisplayMember = displayMember;
            combo.ValueMember = valueMember;
            combo.DataSource = list;
        }
    }
}
