using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.DataAccess;
using CyvaLia.EVDATRAReportRealization.DataProvider;
using CyvaLia.EVDATRAReportRealization.Properties;

namespace CyvaLia.EVDATRAReportRealization
{
    /// <summary>
    /// The realization report: region, months, channel and staff type on the left, the execution,
    /// TT base, recommended price and KPI description tabs on the right, which can all be exported
    /// into one folder; the data of the first chosen month can be recalculated.
    /// </summary>
    public class RealizationControl : XtraUserControl
    {
        internal readonly TreeView treeRegions = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        internal readonly TreeView treeMonths = new TreeView { Dock = DockStyle.Bottom, Height = 120, CheckBoxes = true };
        internal readonly ComboBox cmbChannel = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly RadioButton rbMerch = new RadioButton { Dock = DockStyle.Top, Text = Resources.Merch, Checked = true };
        internal readonly RadioButton rbSales = new RadioButton { Dock = DockStyle.Top, Text = Resources.Sales };
        internal readonly GridControl gridExecution = new GridControl { Dock = DockStyle.Fill };
        internal readonly GridControl gridTTBase = new GridControl { Dock = DockStyle.Fill };
        internal readonly GridControl gridRecommendedPrice = new GridControl { Dock = DockStyle.Fill };
        internal readonly GridControl gridKPIDescriptions = new GridControl { Dock = DockStyle.Fill };
        private readonly XtraTabControl tabs = new XtraTabControl { Dock = DockStyle.Fill };
        private readonly SimpleButton btnBuild = new SimpleButton { Dock = DockStyle.Bottom, Text = Resources.ReportName };
        internal readonly SimpleButton btnRecalc = new SimpleButton { Dock = DockStyle.Bottom, Text = Resources.Recalculate };
        private readonly SimpleButton btnExportAll = new SimpleButton { Dock = DockStyle.Bottom, Text = Resources.ExportAllTabs };

        public RealizationControl()
        {
            AddTab(Resources.TAB_Execution, gridExecution);
            AddTab(Resources.TAB_TTBase, gridTTBase);
            AddTab(Resources.TAB_RecommendedPrice, gridRecommendedPrice);
            AddTab(Resources.TAB_KPIDescriptions, gridKPIDescriptions);

            var left = new Panel { Dock = DockStyle.Left, Width = 260 };
            left.Controls.Add(treeRegions);
            left.Controls.Add(rbSales);
            left.Controls.Add(rbMerch);
            left.Controls.Add(cmbChannel);
            left.Controls.Add(treeMonths);
            left.Controls.Add(btnBuild);
            left.Controls.Add(btnRecalc);
            left.Controls.Add(btnExportAll);
            Controls.Add(tabs);
            Controls.Add(left);

            btnBuild.Click += (s, e) => Run(BuildReport);
            btnRecalc.Click += (s, e) => Run(Recalculate);
            btnExportAll.Click += (s, e) => Run(ExportAllTabs);
            Load += (s, e) => Run(FillSettings);
        }

        private void AddTab(string text, GridControl grid)
        {
            var page = new XtraTabPage { Text = text };
            grid.MainView = new GridView(grid);
            page.Controls.Add(grid);
            tabs.TabPages.Add(page);
        }

        private static void Show(GridControl grid, DataTable table)
        {
            grid.DataSource = table;
            ((GridView)grid.MainView).PopulateColumns();
            ((GridView)grid.MainView).BestFitColumns();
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
        /// Once the server allows the run, loads every tab for the chosen region (its tree level is the
        /// staff level), months, staff type and channel: the execution table, the outlets with their
        /// last-visit note, the recommended prices, and the channel's KPI descriptions followed by one
        /// row per standard naming the KPIs it is made of.
        /// </summary>
        internal string BuildReport()
        {
            string error = ValidateData();
            if (error != null)
                return error;
            // The check runs on the shared connection as it stands; a fresh one takes the current login.
            DataAccessLayer.OpenConnection();
            error = DataAccessProvider.IsExecutionAllowed();
            if (error != null)
            {
                // A refused run shows no report, not the previous one.
                foreach (GridControl grid in new[] { gridExecution, gridTTBase, gridRecommendedPrice, gridKPIDescriptions })
                    Show(grid, null);
                return error;
            }

            TreeNode region = treeRegions.SelectedNode;
            int channel = Convert.ToInt32(cmbChannel.SelectedValue);
            Show(gridExecution, DataAccessProvider.GetExecutionData(region.Level, (int)region.Tag, SelectedMonths, rbMerch.Checked, channel, channel));

            DataTable ttBase = DataAccessProvider.GetTTBaseData(region.Level, (int)region.Tag, SelectedMonths, rbMerch.Checked, channel);
            ttBase.Columns.Add("LastVisit", typeof(string));
            foreach (DataRow row in ttBase.Rows)
                row["LastVisit"] = DataAccessProvider.GetLastVisitDescription((bool)row["IsLastVisit"]);
            ttBase.Columns.Remove("IsLastVisit");
            Show(gridTTBase, ttBase);

            Show(gridRecommendedPrice, DataAccessProvider.GetRecommendedPriceData(region.Level, (int)region.Tag, SelectedMonths, rbMerch.Checked).Tables[0]);

            DataTable descriptions = DataAccessProvider.GetKPIDescriptions(channel);
            foreach (var standart in DataAccessProvider.StandartKPI)
                descriptions.Rows.Add(standart.Key, standart.Key, string.Join(", ", standart.Value));
            Show(gridKPIDescriptions, descriptions);
            return null;
        }

        /// <summary>
        /// Asks for a folder and exports every tab into it.
        /// </summary>
        private string ExportAllTabs()
        {
            using (var dialog = new FolderBrowserDialog { Description = Resources.SelectFolder })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    ExportAllTabs(dialog.SelectedPath);
            }
            return null;
        }

        /// <summary>
        /// Writes one Excel file per tab into the folder, named after the report and the tab.
        /// </summary>
        internal void ExportAllTabs(string folder)
        {
            foreach (XtraTabPage page in tabs.TabPages)
                page.Controls.OfType<GridControl>().Single().ExportToXlsx(Path.Combine(folder, Resources.evdatraReportFileName + " - " + page.Text + ".xlsx"));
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
