extern alias EVDATRARealization;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVDATRARealization::CyvaLia;
using EVDATRARealization::CyvaLia.EVDATRAReportRealization;
using EVDATRARealization::CyvaLia.EVDATRAReportRealization.DataProvider;
using Xunit;

namespace Tests
{
    /// <summary>
    /// EVDATRAReportRealization module (part 029) against the database stand-in.
    /// </summary>
    [Collection("Database")]
    public class EVDATRARealizationTests
    {
        private static RealizationControl Open()
        {
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(129, "EVDATRA"));
            var control = (RealizationControl)ui.ReportControl;
            Assert.Null(control.FillSettings());
            return control;
        }

        /// <summary>Checks the months (year*100+month) in the months tree.</summary>
        private static void CheckMonths(RealizationControl control, params int[] months)
        {
            foreach (TreeNode node in control.treeMonths.Nodes.Cast<TreeNode>().SelectMany(y => y.Nodes.Cast<TreeNode>()))
                node.Checked = months.Contains((int)node.Tag);
        }

        private static void Choose(RealizationControl control, string region, int channel)
        {
            control.treeRegions.SelectedNode = control.treeRegions.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == region);
            control.cmbChannel.SelectedValue = channel;
        }

        [Fact]
        public void SettingsListTheCountryOverItsRegionsTheMonthsAndTheChannels()
        {
            var control = Open();
            TreeNode country = control.treeRegions.Nodes.Cast<TreeNode>().Single();
            Assert.Equal("Вся страна", country.Text);
            Assert.Equal(new[] { "Краснодарский край", "Московская обл.", "Тульская обл." }, country.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { 202401, 202402, 202403 }, control.treeMonths.Nodes[0].Nodes.Cast<TreeNode>().Select(n => (int)n.Tag));
            Assert.Equal(3, ((DataTable)control.cmbChannel.DataSource).Rows.Count);
        }

        [Fact]
        public void ReportShowsTheExecutionOfTheChosenRegionMonthsAndChannel()
        {
            var control = Open();
            Choose(control, "Московская обл.", 2);
            CheckMonths(control, 202401, 202402);
            Assert.Null(control.BuildReport());

            var table = (DataTable)control.gridExecution.DataSource;
            Assert.Equal(new[] { "BSM", "Полка BSM", "Холодильник SD" }, table.Rows.Cast<DataRow>().Select(r => (string)r["KPIName"]));
            foreach (DataRow row in table.Rows)
                Assert.Equal(System.Math.Round(100.0 * (int)row["DoneCount"] / (int)row["VisitsCount"], 1), (double)row["Execution"]);
            // Off-trade achievements whose standard differs from the KPI name are grouped by standard.
            Assert.Equal(new[] { "Полка BSM" }, DataAccessProvider.StandartKPI["BSM"]);
            Assert.Equal(new[] { "Холодильник SD" }, DataAccessProvider.StandartKPI["SD"]);
        }

        [Fact]
        public void WholeCountryAddsUpTheRegions()
        {
            var control = Open();
            CheckMonths(control, 202401);
            control.treeRegions.SelectedNode = control.treeRegions.Nodes[0];
            control.cmbChannel.SelectedValue = 1;
            Assert.Null(control.BuildReport());
            int country = ((DataTable)control.gridExecution.DataSource).Rows.Cast<DataRow>().Sum(r => (int)r["VisitsCount"]);

            int regions = 0;
            foreach (var region in new[] { "Краснодарский край", "Московская обл.", "Тульская обл." })
            {
                Choose(control, region, 1);
                Assert.Null(control.BuildReport());
                regions += ((DataTable)control.gridExecution.DataSource).Rows.Cast<DataRow>().Sum(r => (int)r["VisitsCount"]);
            }
            Assert.True(country > 0);
            Assert.Equal(regions, country);
        }

        [Fact]
        public void ReportWithoutMonthsOrRegionIsRefused()
        {
            var control = Open();
            CheckMonths(control);
            Assert.Equal("Выберите период для построения отчета", control.BuildReport());
            control.treeRegions.SelectedNode = null;
            Assert.Equal("Укажите как минимум один регион для построения отчета", control.BuildReport());
            Assert.Equal("Выберите период для построения отчета", control.Recalculate());
        }

        [Fact]
        public void RecalculationComputesTheChosenMonthFromTheVisits()
        {
            var control = Open();
            Choose(control, "Тульская обл.", 2);
            CheckMonths(control, 202403);
            Assert.Null(control.BuildReport());
            Assert.Empty(((DataTable)control.gridExecution.DataSource).Rows);

            Assert.Null(control.Recalculate());
            Assert.Null(control.BuildReport());
            Assert.Equal(3, ((DataTable)control.gridExecution.DataSource).Rows.Count);
        }
    }
}
