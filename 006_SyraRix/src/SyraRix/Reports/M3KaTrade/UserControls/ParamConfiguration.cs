/*
 * Editor for one DSM month's SKU groups, KPI choices and focus text, kept in memory until
 * SaveChanges. LoadData reads the groups into SkuConfigModel objects, calls Apply on each, and
 * fills the group list and both KPI combos through FillGroupLists. Selecting a group shows its
 * SKUs in lstSku, and each check rewrites that group's SelectedIdList string. IsChanged combines
 * the models' IsModified, the _kpiChanged flag and the stored focus text, and SaveChanges sends
 * only the parts that differ. The _loading flag is raised during programmatic fills so that event
 * handlers do not treat them as user edits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Ixvonex.Reports.BaseReportControl.Utility;
using SyraRix.Reports.M3KaTrade.DataProvider;

namespace SyraRix.Reports.M3KaTrade.UserControls
{
    /// <summary>
    /// Settings of a DSM's month: the SKU groups (name and SKUs), the two KPI groups with their types and the focus KPI text.
    /// </summary>
    public class ParamConfiguration : XtraUserControl
    {
        internal readonly ListBox lstGroups = new ListBox { Left = 8, Top = 28, Width = 260, Height = 200, DisplayMember = "Name" };
        internal readonly TextBox txtGroupName = new TextBox { Left = 280, Top = 28, Width = 260 };
        internal readonly CheckedListBox lstSku = new CheckedListBox { Left = 280, Top = 58, Width = 260, Height = 170, CheckOnClick = true };
        internal readonly SimpleButton btnAddGroup = new SimpleButton { Text = "Добавить группу", Left = 8, Top = 234, Width = 125 };
        internal readonly SimpleButton btnDeleteGroup = new SimpleButton { Text = "Удалить группу", Left = 143, Top = 234, Width = 125 };
        internal readonly ComboBoxEdit cmbKpi1 = new ComboBoxEdit { Left = 660, Top = 28, Width = 200 };
        internal readonly ComboBoxEdit cmbType1 = new ComboBoxEdit { Left = 870, Top = 28, Width = 120 };
        internal readonly ComboBoxEdit cmbKpi2 = new ComboBoxEdit { Left = 660, Top = 58, Width = 200 };
        internal readonly ComboBoxEdit cmbType2 = new ComboBoxEdit { Left = 870, Top = 58, Width = 120 };
        internal readonly TextBox txtFocus = new TextBox { Left = 560, Top = 112, Width = 430, Height = 116, Multiline = true };
        internal readonly GridControl gridDetails = new GridControl { Left = 8, Top = 270, Width = 982, Height = 200 };

        /// <summary>
        /// In-memory group models shared by the list box, both KPI combos and the save path; groups
        /// added here and not yet saved have negative ids.
        /// </summary>
        private readonly List<SkuConfigModel> _groups = new List<SkuConfigModel>();
        private int _dsmId;
        private DateTime _date;
        /// <summary>
        /// Set by any user change in the four KPI combos, and cleared after loading and after the
        /// KPI settings are saved.
        /// </summary>
        private bool _kpiChanged;
        private string _focusText = String.Empty;
        /// <summary>
        /// True while controls are filled from code; the TextChanged, ItemCheck and combo handlers
        /// ignore changes made in that time.
        /// </summary>
        private bool _loading;

        public ParamConfiguration()
        {
            foreach (string type in new[] { "Объем", "АТТ" })
            {
                cmbType1.Properties.Items.Add(type);
                cmbType2.Properties.Items.Add(type);
            }
            Controls.AddRange(new Control[] {
                new LabelControl { Text = "Группы SKU", Left = 8, Top = 8 }, lstGroups, txtGroupName, lstSku, btnAddGroup, btnDeleteGroup,
                new LabelControl { Text = "KPI 1", Left = 560, Top = 32 }, cmbKpi1, cmbType1,
                new LabelControl { Text = "KPI 2", Left = 560, Top = 62 }, cmbKpi2, cmbType2,
                new LabelControl { Text = "Фокусный KPI месяца", Left = 560, Top = 92 }, txtFocus, gridDetails });
            lstGroups.SelectedIndexChanged += (s, e) => ShowGroup();
            // Name edits are written into the selected model as they are typed, except while
            // controls are being filled.
            txtGroupName.TextChanged += (s, e) => { if (!_loading && SelectedGroup != null) SelectedGroup.Name = txtGroupName.Text; };
            lstSku.ItemCheck += LstSku_ItemCheck;
            btnAddGroup.Click += (s, e) => AddGroup();
            btnDeleteGroup.Click += BtnDeleteGroup_Click;
            foreach (ComboBoxEdit combo in new[] { cmbKpi1, cmbKpi2, cmbType1, cmbType2 })
                combo.SelectedIndexChanged += (s, e) => { if (!_loading) _kpiChanged = true; };
        }

        internal List<SkuConfigModel> Groups
        {
            get { return _groups; }
        }

        private SkuConfigModel SelectedGroup
        {
            get { return lstGroups.SelectedItem as SkuConfigModel; }
        }

        public bool IsChanged
        {
            get { return _groups.Any(g => g.IsModified()) || _kpiChanged || txtFocus.Text != _focusText; }
        }

        public void LoadData(int dsmId, DateTime date)
        {
            _loading = true;
            _dsmId = dsmId;
            _date = date;
            _groups.Clear();
            foreach (DataRow row in DataAccessProvider.GetSKUList(date).Rows)
            {
                var group = new SkuConfigModel(ConvertEx.ToInt(row["ProductCnTop_ID"]), row["GroupName"].ToString())
                {
                    RegionId = ConvertEx.ToInt(row["Region_ID"]),
                    StartDate = Convert.ToDateTime(row["StartDate"]),
                    GroupRowNum = Convert.ToDouble(row["GroupRowNum"]),
                    Editable = Convert.ToBoolean(row["Editable"]),
                    SelectedIdList = row["SelectedIdList"].ToString()
                };
                // Each loaded group gets Apply, the same call SaveChanges makes after saving a
                // group.
                group.Apply();
                _groups.Add(group);
            }
            FillGroupLists();

            DataTable kpi = DataAccessProvider.GetKpiList(dsmId, date);
            // All four combos are cleared first, so a DSM without a KPI row shows nothing
            // selected.
            cmbKpi1.SelectedIndex = cmbKpi2.SelectedIndex = cmbType1.SelectedIndex = cmbType2.SelectedIndex = -1;
            if (kpi != null && kpi.Rows.Count > 0)
            {
                SelectGroup(cmbKpi1, kpi.Rows[0]["ProductCnTop_Id1"]);
                SelectGroup(cmbKpi2, kpi.Rows[0]["ProductCnTop_Id2"]);
                // Stored types are 1-based and the combo is 0-based: type 1 selects index 0 and
                // type 2 selects index 1. SaveChanges adds the 1 back.
                cmbType1.SelectedIndex = ConvertEx.ToInt(kpi.Rows[0]["Type1"]) - 1;
                cmbType2.SelectedIndex = ConvertEx.ToInt(kpi.Rows[0]["Type2"]) - 1;
            }
            // Reset so that edits left over from a previous DSM or month do not count as changes.
            _kpiChanged = false;
            _focusText = DataAccessProvider.GetFocusKpiText(dsmId, date);
            txtFocus.Text = _focusText;
            gridDetails.DataSource = DataAccessProvider.GetSKUListDetails(date);
            _loading = false;
            // Selecting the first group raises SelectedIndexChanged, so ShowGroup fills the name
            // box and SKU list for it; with no groups, nothing is selected.
            if (lstGroups.Items.Count > 0) lstGroups.SelectedIndex = 0;
        }

        public void SaveChanges()
        {
            foreach (SkuConfigModel group in _groups.Where(g => g.IsModified()).ToList())
            {
                // Captured before the group is saved and applied, so the SKU tree is rewritten
                // only when IsIdListModified reported true before the save.
                bool idListModified = group.IsIdListModified();
                DataAccessProvider.SaveSkuConfig(group, _date);
                if (idListModified)
                {
                    DataAccessProvider.SaveSKUTree(group.Id, SkuXml(group));
                }
                group.Apply();
            }
            if (_kpiChanged)
            {
                // Types are sent 1-based. An empty KPI combo sends group id 0 through GroupId, and
                // an empty type combo sends -1 + 1 = 0.
                DataAccessProvider.SaveKpiSettings(_dsmId, GroupId(cmbKpi1), GroupId(cmbKpi2), cmbType1.SelectedIndex + 1, cmbType2.SelectedIndex + 1, _date);
                _kpiChanged = false;
            }
            if (txtFocus.Text != _focusText)
            {
                DataAccessProvider.SaveFocusKpi(_dsmId, _date, txtFocus.Text);
                _focusText = txtFocus.Text;
            }
            // The details grid and group lists are refreshed after saving; FillGroupLists keeps
            // both KPI selections by id.
            gridDetails.DataSource = DataAccessProvider.GetSKUListDetails(_date);
            FillGroupLists();
        }

        /// <summary>
        /// A new group of the user's region, after the existing ones; its negative id marks it unsaved.
        /// </summary>
        internal SkuConfigModel AddGroup()
        {
            // The temporary id is minus the new count: with 3 groups, the new one gets -4.
            var group = new SkuConfigModel(-(_groups.Count + 1), "Новая группа")
            {
                RegionId = DataAccessProvider.GetUserRegionId(),
                GroupRowNum = _groups.Select(g => g.GroupRowNum).DefaultIfEmpty(0).Max() + 1,
                Editable = true
            };
            _groups.Add(group);
            FillGroupLists();
            lstGroups.SelectedItem = group;
            return group;
        }

        /// <summary>
        /// Deletes a group; a saved group still used in plans is kept unless forced. Returns the procedure's error code.
        /// </summary>
        internal int DeleteGroup(SkuConfigModel group, bool force)
        {
            // An unsaved group is only removed from memory. A saved one goes through
            // DeleteProductCnTop, and any non-zero code leaves the group in the list.
            int errorCode = group.IsNew() ? 0 : DataAccessProvider.DeleteProductCnTop(group.Id, force);
            if (errorCode == 0)
            {
                _groups.Remove(group);
                FillGroupLists();
            }
            return errorCode;
        }

        private void BtnDeleteGroup_Click(object sender, EventArgs e)
        {
            SkuConfigModel group = SelectedGroup;
            if (group == null) return;
            // The first attempt runs without force; it is repeated with force only if it fails and
            // the user answers Yes.
            if (DeleteGroup(group, false) != 0 &&
                XtraMessageBox.Show("Группа используется в планах. Удалить вместе с планами?", Resource.M3, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                DeleteGroup(group, true);
            }
        }

        private void ShowGroup()
        {
            SkuConfigModel group = SelectedGroup;
            // _loading stops txtGroupName.TextChanged from renaming the group and lstSku.ItemCheck
            // from rewriting its id list while the controls are filled.
            _loading = true;
            lstSku.Items.Clear();
            if (group != null)
            {
                txtGroupName.Text = group.Name;
                txtGroupName.ReadOnly = !group.Editable;
                // SelectedIdList is split on the delimiter's characters and empty parts are
                // dropped, so an empty list checks nothing.
                var selected = group.SelectedIdList.Split(SqlConstants.DELIMITER_ID_LIST.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (DataRow row in DataAccessProvider.GetSKUTree(group.Id).Rows)
                {
                    var item = new ComboBoxItem { Id = ConvertEx.ToInt(row["ProductCn_ID"]), Text = row["ProductCnName"].ToString() };
                    // Items are checked by comparing ids as strings: item id 5 is checked when the
                    // split list holds "5".
                    lstSku.Items.Add(item, selected.Contains(item.Id.ToString()));
                }
            }
            _loading = false;
        }

        private void LstSku_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            SkuConfigModel group = SelectedGroup;
            if (_loading || group == null) return;
            var ids = new List<int>();
            for (int i = 0; i < lstSku.Items.Count; i++)
            {
                // ItemCheck fires before the state changes, so the clicked item's new value is
                // used instead of GetItemChecked. The whole id list is rebuilt from all items on
                // each check.
                bool isChecked = i == e.Index ? e.NewValue == CheckState.Checked : lstSku.GetItemChecked(i);
                if (isChecked) ids.Add((int)((ComboBoxItem)lstSku.Items[i]).Id);
            }
            group.SelectedIdList = String.Join(SqlConstants.DELIMITER_ID_LIST, ids);
        }

        private void FillGroupLists()
        {
            // The caller's _loading value is saved and restored, so a call from LoadData stays in
            // loading mode and other calls end outside it.
            bool loading = _loading;
            _loading = true;
            // KPI selections are captured by id before the combos are cleared and reselected by id
            // afterwards, so renames and reordering keep them; a deleted group's id finds no
            // match.
            object kpi1 = GroupId(cmbKpi1), kpi2 = GroupId(cmbKpi2);
            lstGroups.Items.Clear();
            cmbKpi1.Properties.Items.Clear();
            cmbKpi2.Properties.Items.Clear();
            foreach (SkuConfigModel group in _groups.OrderBy(g => g.GroupRowNum))
            {
                lstGroups.Items.Add(group);
                cmbKpi1.Properties.Items.Add(new ComboBoxItem { Id = group.Id, Text = group.Name });
                cmbKpi2.Properties.Items.Add(new ComboBoxItem { Id = group.Id, Text = group.Name });
            }
            SelectGroup(cmbKpi1, kpi1);
            SelectGroup(cmbKpi2, kpi2);
            _loading = loading;
        }

        private static void SelectGroup(ComboBoxEdit combo, object groupId)
        {
            // The given value goes through ConvertEx.ToInt, so a raw column value from LoadData
            // and an int from GroupId can both be passed; when several items match, the last one
            // wins.
            for (int i = 0; i < combo.Properties.Items.Count; i++)
                if (Equals(((ComboBoxItem)combo.Properties.Items[i]).Id, ConvertEx.ToInt(groupId))) combo.SelectedIndex = i;
        }

        private static int GroupId(ComboBoxEdit combo)
        {
            var item = combo.SelectedItem as ComboBoxItem;
            return item == null ? 0 : (int)item.Id;
        }

        /// <summary>
        /// The group's SKUs for spDW_Ka_UpdateSKU: &lt;SKU&gt;&lt;Item ProductCn_ID="5" /&gt;...&lt;/SKU&gt;.
        /// </summary>
        private static SqlXml SkuXml(SkuConfigModel group)
        {
            // An empty SelectedIdList gives <SKU></SKU>, with no Item elements.
            string items = String.Concat(group.SelectedIdList.Split(SqlConstants.DELIMITER_ID_LIST.ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                .Select(id => "<Item ProductCn_ID=\"" + id + "\" />"));
            return new SqlXml(XmlReader.Create(new StringReader("<SKU>" + items + "</SKU>")));
        }
    }
}
