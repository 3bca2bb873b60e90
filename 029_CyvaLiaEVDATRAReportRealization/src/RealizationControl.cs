using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Ixvonex.Reports.Common;
using CyvaLia.EVDATRAReportRealization.DataProvider;
using CyvaLia.EVDATRAReportRealization.Properties;

namespace CyvaLia.EVDATRAReportRealization
{
    /// <summary>
    /// The realization report: region, months, channel and staff type on the left, the execution
    /// table on the right; the data of the first chosen month can be recalculated.
    /// </summary>
    public class RealizationControl : XtraUserControl
    {
        internal readonly TreeView treeRegions = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        internal readonly TreeView treeMonths = new TreeView { Dock = DockStyle.Bottom, Height = 200, CheckBoxes = true };
        internal readonly ComboBox cmbChannel = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly RadioButton rbMerch = new RadioButton { Dock = DockStyle.Top, Text = Resources.Merch, Checked = true };
        internal readonly RadioButton rbSales = new RadioButton { Dock = DockStyle.Top, Text = Resources.Sales };
        internal readonly GridControl gridExecution = new GridControl { Dock = DockStyle.Fill };
        private readonly SimpleButton btnBuild = new SimpleButton { Dock = DockStyle.Bottom, Text = Resources.ReportName };
        private readonly SimpleButton btnRecalc = new SimpleButton { Dock = DockStyle.Bottom, Text = "Recalculate" };

        public RealizationControl()
        {
            var tabs = new XtraTabControl { Dock = DockStyle.Fill };
            var page = new XtraTabPage { Text = Resources.TAB_Execution };
            gridExecution.MainView = new GridView(gridExecution);
            page.Controls.Add(gridExecution);
            tabs.TabPages.Add(page);

            var left = new Panel { Dock = DockStyle.Left, Width = 260 };
            left.Controls.Add(treeRegions);
            left.Controls.Add(rbSales);
            left.Controls.Add(rbMerch);
            left.Controls.Add(cmbChannel);
            left.Controls.Add(treeMonths);
            left.Controls.Add(btnBuild);
            left.Controls.Add(btnRecalc);
            Controls.Add(tabs);
            Controls.Add(left);

            btnBuild.Click += (s, e) => Run(BuildReport);
            btnRecalc.Click += (s, e) => Run(Recalculate);
            Load += (s, e) => Run(FillSettings);
        }

        private static void Run(Func<string> job)
        {
            try
            {
                string message = job();
                if (message != null)
                    XtraMessageBox.Show(message, Resources.SettingsForm_ValidateData_ErrorHeader, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                ErrorManager.ShowErrorBox(ex.Message);
            }
        }

        /// <summary>
        /// Fills the region tree (the whole country over its regions), the months tree (years over
        /// their months) and the channel list.
        /// </summary>
        internal string FillSettings()
        {
            FillTree(treeRegions, DataAccessProvider.Regions, 0, 1);
            FillTree(treeMonths, DataAccessProvider.Dates, 0, 2);
            treeRegions.ExpandAll();
            treeMonths.ExpandAll();
            cmbChannel.DisplayMember = "ChanelType";
            cmbChannel.ValueMember = "ChanelType_id";
            cmbChannel.DataSource = DataAccessProvider.Channels;
            if (treeRegions.Nodes.Count > 0)
                treeRegions.SelectedNode = treeRegions.Nodes[0];
            return null;
        }

        private static void FillTree(TreeView tree, DataTable table, int idColumn, int textColumn)
        {
            tree.Nodes.Clear();
            var nodes = table.Rows.Cast<DataRow>().ToDictionary(r => r[idColumn], r => new TreeNode(r[textColumn].ToString()) { Tag = r[idColumn] });
            foreach (DataRow row in table.Rows)
            {
                TreeNode parent;
                if (row.IsNull("Parent_Id") || !nodes.TryGetValue(row["Parent_Id"], out parent))
                    tree.Nodes.Add(nodes[row[idColumn]]);
                else
                    parent.Nodes.Add(nodes[row[idColumn]]);
            }
        }

        /// <summary>
        /// The checked month nodes (year*100+month ids).
        /// </summary>
        internal List<int> SelectedMonths
        {
            get { return treeMonths.Nodes.Cast<TreeNode>().SelectMany(y => y.Nodes.Cast<TreeNode>()).Where(n => n.Checked).Select(n => (int)n.Tag).ToList(); }
        }

        /// <summary>
        /// Returns the message of the first missing setting, or null when the report can be built.
        /// </summary>
        internal string ValidateData()
        {
            if (treeRegions.SelectedNode == null)
                return Resources.SettingsForm_ValidateData_RegionEmpty;
            int count = SelectedMonths.Count;
            if (count == 0)
                return Resources.SettingsForm_ValidateData_MonthsEmpty;
            if (count > 12)
                return Resources.SettingsForm_ValidateData_MonthsGreater12;
            return null;
        }

        /// <summary>
        /// Loads the execution table for the chosen region (its tree level is the staff level), months,
        /// staff type and channel.
        /// </summary>
        internal string BuildReport()
        {
            string error = ValidateData();
            if (error != null)
                return error;

            TreeNode region = treeRegions.SelectedNode;
            int channel = Convert.ToInt32(cmbChannel.SelectedValue);
            DataTable table = DataAccessProvider.GetExecutionData(region.Level, (int)region.Tag, SelectedMonths, rbMerch.Checked, channel, channel);
            gridExecution.DataSource = table;
            ((GridView)gridExecution.MainView).PopulateColumns();
            return null;
        }

        /// <summary>
        /// Recalculates the data from the first chosen month over as many months as are chosen.
        /// </summary>
        internal string Recalculate()
        {
            List<int> months = SelectedMonths;
            if (months.Count == 0)
                return Resources.SettingsForm_ValidateData_MonthsEmpty;
            int first = months.Min();
            DataAccessProvider.RecalculateData(new DateTime(first / 100, first % 100, 1), months.Count);
            return null;
        }
    }
}
