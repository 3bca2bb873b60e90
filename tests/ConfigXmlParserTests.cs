/*
 * Checks that report configuration XML parses into the Report model with its defaults, that empty
 * parameter defaults convert according to their SQL type, and that GroupBandedView pivots group
 * bands and totals formula columns. Each grid test makes a GroupBandedView the MainView of a new
 * GridControl, configures it from layout XML and then fills it from a DataTable.
 */
using System;
using System.Data;
using System.IO;
using DevExpress.XtraGrid;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.ConfigXmlParser;
using Ixvonex.Reports.ConfigXmlParser.GridExtension;
using Ixvonex.Reports.ConfigXmlParser.Model;
using Xunit;

namespace Tests
{
    public class ConfigXmlParserTests
    {
        /// <summary>
        /// The id is spliced into ReportXml and compared, as a Guid, with the parsed tab's Id, so
        /// the text and the expectation cannot drift apart.
        /// </summary>
        internal const string TabId = "6f1c2d3e-0000-4000-8000-000000000001";

        /// <summary>
        /// Only skinname and exportpdf are set, so the ExportXlsx and PrintingMargin values checked
        /// below are the parser's defaults. The second table query carries an Int parameter with an
        /// empty default.
        /// </summary>
        internal const string ReportXml = @"<report skinname=""Blue"" exportpdf=""false"">
  <preconditions><oninit><queries><query><sqlquerytype>NonQuery</sqlquerytype><name>spPrepare</name></query></queries></oninit></preconditions>
  <tabs>
    <tab order=""1"">
      <id>" + TabId + @"</id>
      <header>Sales</header>
      <tables>
        <table type=""Plan"" mode=""grd_cht"">
          <id>6f1c2d3e-0000-4000-8000-000000000002</id>
          <header>Sales by region</header>
          <tabindex>0</tabindex>
          <queries>
            <query><sqlquerytype>Code</sqlquerytype><name>SALES</name></query>
            <query><sqlquerytype>NonQuery</sqlquerytype><name>spSalesSave</name>
              <params><param><name>@REGION_ID</name><datatype>Int</datatype><defaultvalue></defaultvalue></param></params>
            </query>
          </queries>
          <body><grid><layout><band Caption=""Sales""><column FieldName=""REGION"" Caption=""Region"" Visible=""true"" /></band></layout></grid></body>
        </table>
      </tables>
    </tab>
  </tabs>
</report>";

        [Fact]
        public void ReportConfigurationFileIsParsedIntoTheReportModel()
        {
            // ConvertXmlToModel takes the XML content, not a path. The temporary file is read back
            // as text and deleted before any assertion runs.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, ReportXml);
            Report report = XmlParserManager.ConvertXmlToModel(File.ReadAllText(path));
            File.Delete(path);

            Assert.Equal("Blue", report.SkinName);
            Assert.False(report.ExportPdf);
            Assert.True(report.ExportXlsx);
            Assert.Equal(120, report.PrintingMargin);
            Assert.Equal("spPrepare", report.Preconditions.OnInit.Queries[0].Name);
            Tab tab = Assert.Single(report.Tabs);
            Assert.Equal(new Guid(TabId), tab.Id);
            Table table = Assert.Single(tab.Tables);
            // Attribute text maps to enum members: Plan to TableType.Plan, grd_cht to
            // ShowMode.GridChart, and the datatype Int below to SqlDbType.Int.
            Assert.Equal(TableType.Plan, table.Type);
            Assert.Equal(ShowMode.GridChart, table.Mode);
            Assert.Equal(SQLQueryType.Code, table.Queries[0].SqlQueryType);
            Assert.Equal(System.Data.SqlDbType.Int, table.Queries[1].Parameters[0].DataType);
            // The grid markup arrives as text for the grid layout.
            Assert.Contains("<column FieldName=\"REGION\"", System.Net.WebUtility.HtmlDecode(table.Body.GridXml));
        }

        [Fact]
        public void EmptyIntegerDefaultBecomesNullButEmptyTextStaysText()
        {
            var intParam = new Parameter { Name = "@ID", DataType = SqlDbType.Int, DefaultValue = "" };
            var textParam = new Parameter { Name = "@NAME", DataType = SqlDbType.VarChar, DefaultValue = "" };

            // Both parameters have the same empty default, yet Int gives DBNull.Value while
            // VarChar passes the empty string on.
            Assert.Equal(DBNull.Value, intParam.ConvertToSqlParameter().Value);
            Assert.Equal("", textParam.ConvertToSqlParameter().Value);
        }

        [Fact]
        public void GroupBandIsClonedPerGroupValueWithItsColumnsSummed()
        {
            var grid = new GridControl();
            var view = new GroupBandedView(grid);
            grid.MainView = view;
            // The second band's GroupColumn MONTH clones its AMOUNT column once for each distinct
            // MONTH value. The clones are suffixed _0, _1 and so on, in the order the values first
            // appear.
            view.ConfigureGridView(@"<layout>
  <band Caption=""Outlet""><column FieldName=""OUTLET"" Visible=""true"" /></band>
  <band Caption=""Month"" GroupColumn=""MONTH"" GroupCaptionColumn=""MONTH""><column FieldName=""AMOUNT"" Visible=""true"" /></band>
</layout>");
            var data = new DataTable();
            data.Columns.Add("OUTLET", typeof(string));
            data.Columns.Add("MONTH", typeof(string));
            data.Columns.Add("AMOUNT", typeof(double));
            // Outlet A has Jan rows of 10 and 5 and a Feb row of 7, and outlet B has only Feb 1.
            // So A gets AMOUNT_0 = 15 and AMOUNT_1 = 7, while B's AMOUNT_0 stays empty.
            data.Rows.Add("A", "Jan", 10.0);
            data.Rows.Add("A", "Jan", 5.0);
            data.Rows.Add("A", "Feb", 7.0);
            data.Rows.Add("B", "Feb", 1.0);

            view.FillData(data);

            Assert.Equal(new[] { "Jan", "Feb" }, view.GroupValues["MONTH"]);
            Assert.Equal(2, view.RowCount);
            Assert.Equal("A", view.GetRowCellValue(0, "OUTLET"));
            Assert.Equal(15.0, view.GetRowCellValue(0, "AMOUNT_0"));
            Assert.Equal(7.0, view.GetRowCellValue(0, "AMOUNT_1"));
            // Without a null/zero transformation a group with no rows for the key stays empty.
            Assert.Equal(DBNull.Value, view.GetRowCellValue(1, "AMOUNT_0"));
        }

        [Fact]
        public void FormulaColumnTotalTakesBracedAndBracketedFieldsAlike()
        {
            var grid = new GridControl();
            var view = new GroupBandedView(grid);
            grid.MainView = view;
            // The expression names one field in braces and one in brackets. Its Custom summary is
            // the total checked at the end.
            view.ConfigureGridView(@"<layout>
  <band Caption=""Sales"">
    <column FieldName=""AMOUNT"" Visible=""true""><SummaryItem SummaryType=""Sum"" FieldName=""AMOUNT"" /></column>
    <column FieldName=""PLAN"" Visible=""true""><SummaryItem SummaryType=""Sum"" FieldName=""PLAN"" /></column>
    <column FieldName=""SHARE"" Visible=""true"" UnboundType=""Decimal"" UnboundExpression=""{AMOUNT} / [PLAN]""><SummaryItem SummaryType=""Custom"" FieldName=""SHARE"" /></column>
  </band>
</layout>");
            var data = new DataTable();
            data.Columns.Add("AMOUNT", typeof(double));
            data.Columns.Add("PLAN", typeof(double));
            // The per-row shares are 2.5 and about 3.33, which would sum to 5.83 or average 2.92.
            // Only applying the expression to the column sums gives 3.0 (30 / 10).
            data.Rows.Add(10.0, 4.0);
            data.Rows.Add(20.0, 6.0);

            view.FillData(data);

            Assert.Equal(3.0, Convert.ToDouble(view.Columns.ColumnByFieldName("SHARE").SummaryItem.SummaryValue));
        }
    }
}
