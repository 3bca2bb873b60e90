/*
 * A dialog that loads regions and POS groups from DataAccessProvider when it is built, with every
 * POS group checked at first. On OK, ValidateData requires a region and at least one group and
 * shows all problems together; the form then stays open. Only when both checks pass does it set
 * ShowTS and ListSheetParams and close with OK. ListSheetParams holds one collection for the
 * report's first tab, carrying @Region_ID, @POSGroups and @ShowTS.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.ConfigXmlParser.Model;
using SyraRix.Reports.CAPEXInFieldSummary.DataProvider;
using DevExpress.XtraEditors;

namespace SyraRix.Reports.CAPEXInFieldSummary
{
    /// <summary>
    /// Settings of the field summary: the region, the POS groups and whether customers (TS) are shown.
    /// </summary>
    public class SettingsForm : XtraForm
    {
        private readonly Report _report;
        private DataTable _regions;
        internal ComboBox cbRegion;
        internal CheckedListBox clbPosGroups;
        internal CheckBox chkShowTS;
        internal SimpleButton btnOk;
        private SimpleButton btnCancel;
        private LabelControl lblRegion;
        private LabelControl lblPosGroups;

        public SettingsForm(Report report)
        {
            InitializeComponent();
            _report = report;
            LoadData();
        }

        /// <summary>
        /// Nothing to choose when the user reaches one region only: the report is built with it and all POS groups.
        /// </summary>
        public bool FormDisabled
        {
            // True only when exactly one region was loaded; a null table or zero rows gives false.
            get { return _regions != null && _regions.Rows.Count == 1; }
        }

        public bool ShowTS { get; private set; }

        public List<SheetParamCollection> ListSheetParams { get; private set; }

        private void LoadData()
        {
            _regions = DataAccessProvider.GetRegions();
            cbRegion.DisplayMember = "Region_name";
            cbRegion.ValueMember = "Region_id";
            cbRegion.DataSource = _regions;

            DataTable posGroups = DataAccessProvider.GetEquipment();
            if (posGroups != null)
            {
                foreach (DataRow row in posGroups.Rows)
                {
                    // The casts need an int id and a non-null string name; a DBNull in either
                    // throws InvalidCastException.
                    clbPosGroups.Items.Add(new PosGroup((int)row["POSGroup_ID"], (string)row["POSGroup_Name"]), true);
                }
            }
        }

        /// <summary>
        /// Checks that a region and at least one POS group are chosen, then keeps the choice as the sheet parameters.
        /// </summary>
        public bool ValidateData()
        {
            var message = String.Empty;
            // SelectedValue is null when the region list is empty, so that case is reported here.
            if (cbRegion.SelectedValue == null)
            {
                message += "Не выбран регион." + Environment.NewLine;
            }
            var groups = clbPosGroups.CheckedItems.Cast<PosGroup>().ToList();
            if (groups.Count == 0)
            {
                message += "Не выбрано ни одной группы оборудования." + Environment.NewLine;
            }
            if (!String.IsNullOrEmpty(message))
            {
                XtraMessageBox.Show(message, "Параметры отчета", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            ShowTS = chkShowTS.Checked;
            // The report must have at least one tab, since Tabs[0] gives both the tab id and the
            // header.
            var settings = new SheetParamCollection { TabId = _report.Tabs[0].Id, TableDataType = TableType.All, MainHeader = _report.Tabs[0].Header };
            settings.Add(new SheetParam { SqlParamName = "@Region_ID", DisplayParamName = "Регион", Value = Convert.ToInt32(cbRegion.SelectedValue), DisplayValue = cbRegion.Text });
            // Example: checked groups 2 and 5 named A and B give Value "2,5" and DisplayValue "A,
            // B".
            settings.Add(new SheetParam { SqlParamName = "@POSGroups", DisplayParamName = "Группы оборудования", Value = String.Join(",", groups.Select(g => g.Id)), DisplayValue = String.Join(", ", groups.Select(g => g.Name)) });
            // Passed as a bool with no display name.
            settings.Add(new SheetParam { SqlParamName = "@ShowTS", Value = ShowTS });
            ListSheetParams = new List<SheetParamCollection> { settings };
            return true;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (ValidateData())
            {
                // Setting DialogResult closes the modal form; after a failed check it is left
                // unset, so the form stays open.
                DialogResult = DialogResult.OK;
            }
        }

        private class PosGroup
        {
            public PosGroup(int id, string name)
            {
                Id = id;
                Name = name;
            }

            public int Id { get; private set; }
            public string Name { get; private set; }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Cancel closes through its DialogResult without validation, and Enter runs btnOk_Click
        /// through AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            lblRegion = new LabelControl { Text = "Регион", Location = new System.Drawing.Point(12, 15) };
            cbRegion = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(160, 12), Width = 240 };
            lblPosGroups = new LabelControl { Text = "Группы оборудования", Location = new System.Drawing.Point(12, 45) };
            clbPosGroups = new CheckedListBox { CheckOnClick = true, Location = new System.Drawing.Point(160, 42), Size = new System.Drawing.Size(240, 110) };
            chkShowTS = new CheckBox { Text = "Показывать ТС", Location = new System.Drawing.Point(160, 160), AutoSize = true };
            btnOk = new SimpleButton { Text = "OK", Location = new System.Drawing.Point(244, 195), Width = 75 };
            btnCancel = new SimpleButton { Text = "Отмена", Location = new System.Drawing.Point(325, 195), Width = 75, DialogResult = DialogResult.Cancel };
            btnOk.Click += btnOk_Click;
            Controls.AddRange(new Control[] { lblRegion, cbRegion, lblPosGroups, clbPosGroups, chkShowTS, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(415, 232);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Параметры отчета";
        }
    }
}
