using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SyraRix.Reports.EveryVisitInventory.DataAccess;

namespace SyraRix.Reports.EveryVisitInventory
{
    /// <summary>
    /// The report settings: the period (this month up to today by default) and the managers whose staff's visits are shown;
    /// checking a manager checks everyone below.
    /// </summary>
    public class SettingsForm : XtraForm
    {
        internal readonly DateTimePicker dateFrom = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110 };
        internal readonly DateTimePicker dateTo = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110 };
        internal readonly TreeView staffTree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true };
        internal readonly Button btnOk = new Button { Text = "OK" };
        private readonly Button btnCancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };

        public SettingsForm()
        {
            Text = "Параметры отчета";
            Width = 420;
            Height = 520;
            StartPosition = FormStartPosition.CenterParent;
            var period = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            period.Controls.AddRange(new Control[] { new Label { Text = "Период с", AutoSize = true }, dateFrom, new Label { Text = "по", AutoSize = true }, dateTo });
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOk });
            Controls.Add(staffTree);
            Controls.Add(period);
            Controls.Add(buttons);
            CancelButton = btnCancel;
            staffTree.AfterCheck += (s, e) =>
            {
                foreach (TreeNode child in e.Node.Nodes)
                    if (child.Checked != e.Node.Checked)
                        child.Checked = e.Node.Checked;
            };
            btnOk.Click += (s, e) =>
            {
                string error = CheckSettings(GetSettings());
                if (error != null)
                    XtraMessageBox.Show(error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    DialogResult = DialogResult.OK;
            };
        }

        /// <summary>The settings last taken by GetSettings.</summary>
        public ReportSettings Settings { get; private set; }

        /// <summary>Loads the staff tree and sets the period to this month up to today; checks everyone when checkAll.</summary>
        public void LoadDataSources(bool checkAll)
        {
            dateFrom.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            dateTo.Value = DateTime.Today;
            staffTree.BeginUpdate();
            staffTree.Nodes.Clear();
            DataTable table = DataProvider.GetStaffTree();
            var nodes = table.Rows.Cast<DataRow>().ToDictionary(r => Convert.ToInt32(r["ID"]), r => new TreeNode(Convert.ToString(r["Name"])) { Tag = Convert.ToInt32(r["ID"]) });
            foreach (DataRow row in table.Rows)
            {
                TreeNode parent;
                if (row["ParentID"] != DBNull.Value && nodes.TryGetValue(Convert.ToInt32(row["ParentID"]), out parent))
                    parent.Nodes.Add(nodes[Convert.ToInt32(row["ID"])]);
                else
                    staffTree.Nodes.Add(nodes[Convert.ToInt32(row["ID"])]);
            }
            staffTree.ExpandAll();
            staffTree.EndUpdate();
            foreach (TreeNode node in staffTree.Nodes)
                node.Checked = checkAll;
        }

        public void UncheckAll()
        {
            foreach (TreeNode node in staffTree.Nodes)
            {
                node.Checked = true;
                node.Checked = false;
            }
        }

        /// <summary>Checks the staff with these ids and everyone below them.</summary>
        public void CheckSelectedIds(List<int> ids)
        {
            foreach (TreeNode node in AllNodes().Where(n => ids.Contains((int)n.Tag)))
                node.Checked = true;
        }

        public ReportSettings GetSettings()
        {
            Settings = new ReportSettings { DateFrom = dateFrom.Value.Date, DateTo = dateTo.Value.Date };
            Settings.StaffIds.AddRange(AllNodes().Where(n => n.Checked).Select(n => (int)n.Tag));
            return Settings;
        }

        /// <summary>What is wrong with the settings, or null when the report can be loaded.</summary>
        public static string CheckSettings(ReportSettings settings)
        {
            if (settings.DateFrom > settings.DateTo)
                return "Дата начала периода позже даты окончания";
            if (settings.StaffIds.Count == 0)
                return "Выберите хотя бы одного менеджера";
            return null;
        }

        private IEnumerable<TreeNode> AllNodes()
        {
            var stack = new Stack<TreeNode>(staffTree.Nodes.Cast<TreeNode>());
            while (stack.Count > 0)
            {
                TreeNode node = stack.Pop();
                yield return node;
                foreach (TreeNode child in node.Nodes)
                    stack.Push(child);
            }
        }
    }
}
