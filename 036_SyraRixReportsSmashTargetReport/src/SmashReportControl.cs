/*
 * Builds the report window from one DataTable, fetched once in the constructor, whose every column
 * becomes a field in each of four pivots shown one per tab. A combo box picks a row of Layouts,
 * and its change handler calls ApplyLayout to move those fields into the row area of the first
 * three pivots. The export button asks for a file name, and Export writes all four pivots, in tab
 * order, into one xlsx workbook. All pivots share Report as their data source.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.PivotGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using SyraRix.Reports.SmashTargetReport.DataProvider;
using SyraRix.Reports.SmashTargetReport.Properties;

namespace SyraRix.Reports.SmashTargetReport
{
    /// <summary>
    /// The SMASH target report of the chosen periods and M3s: four tabs of pivots (targets, salary, staff, salary
    /// ranges) over the report's fields, a choice of layout (the row fields of the first three), and export to a file.
    /// </summary>
    public class SmashReportControl : XtraUserControl
    {
        /// <summary>Row fields of each layout, in the order of layout1..layout4.</summary>
        private static readonly string[][] Layouts =
        {
            new[] { "Region", "M3", "FIO" },
            new[] { "M3", "M2", "M1" },
            new[] { "ChannelM3", "ChannelPersonal", "FIO" },
            new[] { "PersonalLevel", "FIO" }
        };

        private readonly ComboBoxEdit _layout = new ComboBoxEdit { Name = "layout", Width = 260 };

        public SmashReportControl(int periodStart, int periodEnd, IEnumerable<int> m3List)
        {
            // Report must be set before NewPivot runs, since each pivot takes its fields from
            // Report.Columns.
            Report = DataAccessProvider.GetReport(periodStart, periodEnd, m3List);
            Pivots = new List<PivotGridControl>
            {
                NewPivot(new[] { "Year", "Month" }, new[] { "Target", "Fact", "Execution" }),
                NewPivot(new[] { "Month" }, new[] { "MaxZP", "FactZP", "SalaryAchivementPercent" }),
                NewPivot(new[] { "Month" }, new[] { "PersonalCount" }),
                NewPivot(new[] { "Month" }, new[] { "PersonalCount" })
            };
            // These percent fields are averaged instead of summed, so an Execution of 80 and 100
            // over two rows shows 90, not 180.
            Pivots[0].Fields["Execution"].SummaryType = PivotSummaryType.Average;
            Pivots[1].Fields["SalaryAchivementPercent"].SummaryType = PivotSummaryType.Average;
            // The fourth pivot's row field is placed here once; ApplyLayout touches only the first
            // three pivots, so it stays whatever layout is picked.
            Pivots[3].Fields["SalaryAchivementPercentRange"].Area = PivotArea.RowArea;

            var tabs = new XtraTabControl { Dock = DockStyle.Fill };
            string[] captions = { Resources.TabCaption_Tab1, Resources.TabCaption_Tab2, Resources.TabCaption_Tab3, Resources.TabCaption_Tab4 };
            for (int i = 0; i < Pivots.Count; i++)
            {
                var page = new XtraTabPage { Text = captions[i] };
                page.Controls.Add(Pivots[i]);
                tabs.TabPages.Add(page);
            }

            // The items are added in Layouts order, so the combo index is the index of the
            // matching row of Layouts.
            _layout.Properties.Items.AddRange(new object[] { Resources.layout1, Resources.layout2, Resources.layout3, Resources.layout4 });
            _layout.SelectedIndexChanged += delegate { ApplyLayout(_layout.SelectedIndex); };
            var export = new SimpleButton { Text = "Экспорт в Excel...", AutoSize = true };
            export.Click += delegate { AskFileAndExport(); };
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            top.Controls.Add(new LabelControl { Text = Resources.Caption_Layout_Select, AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
            top.Controls.Add(_layout);
            top.Controls.Add(export);

            // The Fill-docked tabs are added before the top panel, so the panel keeps its 32
            // pixels at the top and the tabs take the rest.
            Controls.Add(tabs);
            Controls.Add(top);
            // The handler is already attached, so setting the index here fires it and layout1
            // (Region, M3, FIO) is applied at start.
            _layout.SelectedIndex = 0;
        }

        public DataTable Report { get; private set; }

        /// <summary>The pivots of the four tabs, in tab order.</summary>
        public List<PivotGridControl> Pivots { get; private set; }

        /// <summary>Puts the layout's fields in the row area of the first three pivots, the other row fields aside.</summary>
        public void ApplyLayout(int index)
        {
            // A cleared combo gives -1, which leaves the pivots as they are; an index above 3
            // would overrun Layouts.
            if (index < 0)
                return;
            foreach (PivotGridControl pivot in Pivots.Take(3))
            {
                // The row fields are copied to a list before being moved, so the walk does not
                // depend on the areas it changes; switching from index 0 to 1 moves Region, M3 and
                // FIO aside, then puts M3, M2 and M1 in the rows.
                foreach (PivotGridField field in pivot.Fields.Where(f => f.Area == PivotArea.RowArea).ToList())
                    field.Area = PivotArea.FilterArea;
                // Each name in the chosen row must be a column of Report, because the field is
                // looked up by name.
                foreach (string name in Layouts[index])
                    pivot.Fields[name].Area = PivotArea.RowArea;
            }
        }

        /// <summary>The four pivots one after another into an Excel file.</summary>
        public void Export(string fileName)
        {
            // Each pivot gets its own printable link inside one composite link, and CreateDocument
            // must run before ExportToXlsx so the pages exist.
            var link = new CompositeLink(new PrintingSystem());
            foreach (PivotGridControl pivot in Pivots)
                link.Links.Add(new PrintableComponentLink { Component = pivot });
            link.CreateDocument();
            link.PrintingSystem.ExportToXlsx(fileName);
        }

        private void AskFileAndExport()
        {
            // The dialog is disposed after use, and Export runs only when the user confirms with
            // OK.
            using (var dialog = new SaveFileDialog { Title = Resources.SpecifyFileName, FileName = Resources.DefaultFileName + ".xlsx", Filter = "Excel (*.xlsx)|*.xlsx" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Export(dialog.FileName);
            }
        }

        /// <summary>A pivot of the report with every field captioned from the resources, aside unless placed.</summary>
        private PivotGridControl NewPivot(string[] columns, string[] data)
        {
            var pivot = new PivotGridControl { Dock = DockStyle.Fill };
            pivot.BeginInit();
            foreach (DataColumn column in Report.Columns)
            {
                // A column named in both lists lands in the column area, because that test comes
                // first; a column in neither list goes to the filter area.
                PivotArea area = columns.Contains(column.ColumnName) ? PivotArea.ColumnArea : data.Contains(column.ColumnName) ? PivotArea.DataArea : PivotArea.FilterArea;
                pivot.Fields.Add(new PivotGridField(column.ColumnName, area) { Caption = Caption(column.ColumnName) });
            }
            pivot.DataSource = Report;
            pivot.EndInit();
            return pivot;
        }

        private static string Caption(string fieldName)
        {
            // Execution has its own resource; every other field looks up "PivotLayout_" plus its
            // name and falls back to the raw name when no resource is found.
            if (fieldName == "Execution")
                return Resources.Execution;
            // ChannelM3 is looked up under the key spelled as in the literal rather than under its
            // field name.
            return Resources.ResourceManager.GetString("PivotLayout_" + (fieldName == "ChannelM3" ? "ChannelМ3" : fieldName)) ?? fieldName;
        }
    }
}
