using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// Outlets (addresses) of an activity: added by a list of outlet ids with a comment, deleted by
    /// selection; a confirmed outlet is kept, as the procedure answers.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ActivityDetailsAddresses : CommonBaseControl
    {
        private readonly ActivityDetailsControl owner;
        private GridControl gridControl;
        internal GridView gridView;
        internal TextBox textOutlets, textComment;
        private SimpleButton buttonAdd, buttonDelete;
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
            gridControl.DataSource = DataProvider.GetActivityAddresses(owner.ActivityId, false);
            WasControlLoaded = true;
        }

        /// <summary> Adds the outlets of a list separated by commas, spaces or new lines </summary>
        internal AddressDTO AddAddresses(string outlets, string comment)
        {
            var dto = new AddressDTO { Data = new AddressesInformation { Comment = comment } };
            dto.AddressesList = outlets.Split(new[] { ',', ' ', ';', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            DataProvider.AddAddresses(owner.ActivityId, dto, false);
            LoadData();
            return dto;
        }

        internal AddressDTO DeleteAddresses(List<string> outlets)
        {
            var dto = new AddressDTO { Data = new AddressesInformation { AddressesList = outlets } };
            DataProvider.DeleteAddresses(owner.ActivityId, dto, true);
            LoadData();
            return dto;
        }

        public void PrepareToExport()
        {
            savedFilter = gridView.ActiveFilterString;
            gridView.ActiveFilterString = string.Empty;
        }

        public void RestoreAfterExport()
        {
            gridView.ActiveFilterString = savedFilter;
        }

        private void ShowResult(AddressDTO dto)
        {
            if (dto.HasError)
            {
                XtraMessageBox.Show(dto.ErrorDescription, Resource.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void InitializeComponent()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(4) };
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
                var ids = gridView.GetSelectedRows().Select(h => gridView.GetDataRow(h)).Where(r => r != null)
                    .Select(r => ConvertEx.ToString(r["OL_id"])).ToList();
                if (ids.Count > 0 && XtraMessageBox.Show(Resource.DeleteConfirmation, Resource.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ShowResult(DeleteAddresses(ids));
                }
            };
            panel.Controls.AddRange(new Control[] {
                ActivityListControl.Caption("Коды ТТ"), textOutlets, ActivityListControl.Caption("Комментарий"), textComment, buttonAdd, buttonDelete });

            gridControl = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(gridControl);
            gridView.OptionsBehavior.Editable = false;
            gridControl.MainView = gridView;
            Controls.Add(gridControl);
            Controls.Add(panel);
        }
    }
}
