/*
 * Exercises the shared report base control and its tree helpers with data built in memory. A
 * derived control takes its layout from the XML the parser tests use, gets a sales table through a
 * sheet parameter collection, and is checked for its grid, its xls export, its chart and its
 * cloned tables. A small two-level tree then drives the check-state operations and visitors, and a
 * last test covers the date interval rule.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality;
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.ConfigXmlParser;
using Ixvonex.Reports.ConfigXmlParser.Model;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Tests
{
    public class BaseReportControlTests
    {
        /// <summary>A module's report control, as modules derive it, with its configuration given.</summary>
        private class SalesReportControl : BaseReportUserControl
        {
            /// <summary>
            /// The report model comes from the same XML the parser tests use, so its tab id matches
            /// ConfigXmlParserTests.TabId.
            /// </summary>
            public SalesReportControl() { Report = XmlParserManager.ConvertXmlToModel(ConfigXmlParserTests.ReportXml); }
            /// <summary>
            /// ExportPage is not public, but a derived class may call it, so this wrapper exports
            /// the selected tab for the tests.
            /// </summary>
            public void Export(ExportToType type, string file) { ExportPage(TabControl.SelectedTabPage, type, file); }
        }

        private static SalesReportControl OpenSalesReport(string chartXml = null)
        {
            var sales = new DataTable();
            sales.Columns.Add("REGION", typeof(string));
            sales.Columns.Add("AMOUNT", typeof(decimal));
            sales.Rows.Add("North", 120.5m);
            sales.Rows.Add("South", 80m);
            // AcceptChanges marks both rows unchanged, so DataModified starts false and only a
            // later edit sets it.
            sales.AcceptChanges();
            // TabId ties the settings to the report's tab; MainHeader is the title the export
            // writes above the table.
            var settings = new SheetParamCollection { TabId = new Guid(ConfigXmlParserTests.TabId), TableDataType = Ixvonex.Reports.ConfigXmlParser.Model.TableType.All, MainHeader = "Sales report" };
            // The SALES parameter carries the table the grid shows.
            settings.Add(new SheetParam { SqlParamName = "SALES", Value = sales });
            // A parameter with display name and display value is written to the export as
            // Region|All regions.
            settings.Add(new SheetParam { SqlParamName = "@REGION_ID", DisplayParamName = "Region", Value = 1, DisplayValue = "All regions" });
            var control = new SalesReportControl();
            // The chart layout is set on the model before UpdateSheets builds the tab from it.
            control.Report.Tabs[0].Tables[0].Body.ChartXml = chartXml;
            // One settings collection gives one tab.
            control.UpdateSheets(new List<SheetParamCollection> { settings });
            return control;
        }

        [Fact]
        public void BaseTabShowsTheSheetTableInItsGrid()
        {
            using (var control = OpenSalesReport())
            {
                // IsType also checks that the single page is exactly a BaseTab.
                var tab = Assert.IsType<BaseTab>(control.TabControl.TabPages.Single());
                Assert.Equal("Sales", tab.Text);
                var view = tab.GetGrid(0).DefaultView;
                // The stored layout shows the region column with its caption.
                Assert.Equal("Region", view.VisibleColumns.Single().GetTextCaption());
                Assert.Equal(2, view.RowCount);
                Assert.Equal("North", view.GetRowCellValue(0, "REGION"));
                Assert.Equal(80m, view.GetRowCellValue(1, "AMOUNT"));
                Assert.False(tab.DataModified);
                // Editing a cell through the view marks the tab modified.
                view.SetRowCellValue(1, "REGION", "West");
                Assert.True(tab.DataModified);
            }
        }

        [Fact]
        public void ExportedSheetHoldsTheGridRows()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            using (var control = OpenSalesReport())
            {
                // The control is disposed before the file is read, so the export is done.
                control.Export(ExportToType.Xls, file);
            }
            using (var stream = File.OpenRead(file))
            {
                var sheet = new HSSFWorkbook(stream).GetSheet("Sales");
                // Each sheet row becomes one text with its cells joined by |, so a row can be
                // found by its whole content.
                var texts = Enumerable.Range(0, sheet.LastRowNum + 1).Select(i => sheet.GetRow(i))
                    .Select(r => string.Join("|", r.Cells.Select(c => c.ToString()))).ToList();
                Assert.Contains(texts, t => t.Contains("Sales report"));
                Assert.Contains(texts, t => t.Contains("Region|All regions"));
                // The header row holds only Region; if it were missing, IndexOf would give -1 and
                // Skip(0) would compare the first rows instead.
                int header = texts.IndexOf("Region");
                Assert.Equal(new[] { "North", "South" }, texts.Skip(header + 1).Take(2));
            }
            File.Delete(file);
        }

        [Fact]
        public void GridChartTableChartsItsRowsByItsChartLayout()
        {
            // The chart layout names REGION as the argument and AMOUNT as the value of one series.
            using (var control = OpenSalesReport("<layout><title Text=\"Sales on {0}\" /><series Name=\"Amount\" ArgumentDataMember=\"REGION\" ValueDataMembers=\"AMOUNT\" /></layout>"))
            {
                var chart = ((BaseTab)control.TabControl.TabPages.Single()).GetGrid(0).ChartControl;
                // The title text is kept as written, placeholder included.
                Assert.Equal("Sales on {0}", chart.Titles[0].Text);
                Assert.Equal(new object[] { "North", "South" }, chart.Series[0].Points.Select(p => p.Argument));
                // Chart values are doubles, so the table's 80m reads back as 80d.
                Assert.Equal(80d, chart.Series[0].Points[1].Values[0]);
            }
        }

        [Fact]
        public void NumberedParameterReplacesEachTableByItsCloneInPlace()
        {
            using (var control = OpenSalesReport())
            {
                var tab = (BaseTab)control.TabControl.TabPages.Single();
                // The last table is a clone that hides its header.
                Table t = control.Report.Tabs[0].Tables[0], last = (Table)t.Clone();
                last.HideHeader = true;
                // Three tables on the tab: the original, a plain clone and the clone without
                // header.
                control.Report.Tabs[0].Tables = new[] { t, (Table)t.Clone(), last };
                var settings = new SheetParamCollection { TabId = tab.SheetSettings.TabId, TableDataType = tab.SheetSettings.TableDataType };
                settings.AddRange(tab.SheetSettings);
                // The numbered parameter @REGION_ID1 is added to the copied settings before the
                // tab is rebuilt.
                settings.Add(new SheetParam { SqlParamName = "@REGION_ID1", Value = 2 });
                control.UpdateSheets(new List<SheetParamCollection> { settings });
                // The two tables with a header show bands; the one with HideHeader does not.
                Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, tab.Length).Select(i => tab.GetGrid(i).DefaultView.OptionsView.ShowBands));
            }
        }

        /// <summary>Region 1 with cities 10 (checked) and 11, 12 (unchecked); region 2 with city 20 (checked).</summary>
        private static TreeList BuildTree()
        {
            var data = new DataTable();
            data.Columns.Add("ID", typeof(int));
            data.Columns.Add("ParentID", typeof(int));
            data.Columns.Add("LEVEL", typeof(int));
            data.Columns.Add("NAME", typeof(string));
            data.Columns.Add("CHECKED", typeof(bool));
            data.Rows.Add(1, 0, 1, "Region 1", false);
            data.Rows.Add(10, 1, 2, "City 10", true);
            data.Rows.Add(11, 1, 2, "City 11", false);
            data.Rows.Add(12, 1, 2, "City 12", DBNull.Value);
            data.Rows.Add(2, 0, 1, "Region 2", true);
            data.Rows.Add(20, 2, 2, "City 20", true);
            var tree = new TreeList { KeyFieldName = "ID", ParentFieldName = "ParentID" };
            tree.DataSource = data;
            // Loads each node's check state from the CHECKED column.
            tree.NodesIterator.DoOperation(new UpdateNodesCheckStateOperation(tree.Columns["CHECKED"]));
            // Region 1 has one checked city and two others, so it is set to indeterminate by hand
            // after loading.
            tree.FindNodeByKeyID(1).CheckState = CheckState.Indeterminate;
            return tree;
        }

        [Fact]
        public void CheckStatesLoadFromDataAndGiveTheFinalCheckedLeaves()
        {
            using (var tree = BuildTree())
            {
                // Collects the ids of checked leaves, quoted and comma-separated.
                var final = new GetFinalCheckedNodesOperation(tree.Columns["ID"]) { IsQuotesSeparated = true };
                tree.NodesIterator.DoOperation(final);
                // Only leaves count: City 10 under the indeterminate region and City 20, not
                // Region 2 itself.
                Assert.Equal("'10','20'", final.SelectedIdList);
                Assert.Equal(2, final.Count);

                tree.FindNodeByKeyID(11).Checked = true;
                // Writes the node check states back into the CHECKED column of the bound table;
                // row 2 is City 11.
                tree.NodesIterator.DoOperation(new UpdateTableNodesCheckStateOperation(tree.Columns["CHECKED"]));
                Assert.Equal(true, ((DataTable)tree.DataSource).Rows[2]["CHECKED"]);
            }
        }

        [Fact]
        public void IndeterminateNodesCountOnlyWhereTheOperationAsksForThem()
        {
            using (var tree = BuildTree())
            {
                var withPartial = new CalcCheckedAndIndeterminateNodesColumnValue("NAME", 1, "LEVEL");
                tree.Nodes.Accept(withPartial);
                // Level 1 names of checked or indeterminate nodes: Region 1 is indeterminate,
                // Region 2 checked.
                Assert.Equal(new[] { "Region 1", "Region 2" }, withPartial.CheckedNodes);

                var checkedOnly = new CalcCheckedNodesColumnValueChildren("NAME", 1, "LEVEL", CheckState.Checked);
                tree.Nodes.Accept(checkedOnly);
                // Asking for Checked only leaves out the indeterminate Region 1.
                Assert.Equal(new[] { "Region 2" }, checkedOnly.CheckedNodes);

                // Children of an indeterminate parent, visible or not.
                var underPartial = new CalcCheckedInvisibleNodes("ID", 2, "LEVEL", CheckState.Indeterminate);
                tree.Nodes.Accept(underPartial);
                // All three cities of Region 1 come back, whatever their own state.
                Assert.Equal(new[] { "10", "11", "12" }, underPartial.CheckedNodes);
            }
        }

        [Fact]
        public void HiddenLevelDropsOutOfVisibleNodeOperations()
        {
            using (var tree = BuildTree())
            {
                // Hides every node at level 2, the cities.
                tree.Nodes.Accept(new CalcHideLevel("LEVEL", 2));
                var visibleChecked = new CalcCheckedNodesColumnValueAll("ID", CheckState.Checked);
                tree.Nodes.Accept(visibleChecked);
                // Only visible nodes count: the cities are hidden and Region 1 is indeterminate,
                // which leaves Region 2.
                Assert.Equal(new[] { "2" }, visibleChecked.CheckedNodes);

                // Checking every node leaves the hidden ones as they were.
                tree.Nodes.Accept(new CalcCheckNode(CheckState.Checked));
                // City 11 is hidden and stays unchecked.
                Assert.Equal(CheckState.Unchecked, tree.FindNodeByKeyID(11).CheckState);
                // Region 1, still visible, goes from indeterminate to checked.
                Assert.Equal(CheckState.Checked, tree.FindNodeByKeyID(1).CheckState);
            }
        }

        [Fact]
        public void DateIntervalIsValidOnlyWhenBothOrNeitherDateIsSet()
        {
            Assert.True(new DateInterval().IsValid);
            // The order of the dates is not checked: From after To is still valid.
            Assert.True(new DateInterval { From = new DateTime(2020, 3, 1), To = new DateTime(2020, 1, 1) }.IsValid);
            // One date set without the other is invalid.
            Assert.False(new DateInterval { From = new DateTime(2020, 1, 1) }.IsValid);
        }
    }
}
