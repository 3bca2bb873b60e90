// Stands in for DevExpress.XtraPivotGrid.PivotGridControl: a DataGridView of the data fields' summaries by row and column field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data.PivotGrid;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPivotGrid
{
    public partial class PivotGridControl : UserControl, ISupportInitialize, IPrintable
    {
        public const string GrandTotalText = "Grand Total";

        private readonly DataGridView grid;
        private object dataSource;
        private string dataMember;
        private PropertyDescriptorCollection properties;
        private bool initializing;
        private string[] header = new string[0];
        private List<object[]> cells = new List<object[]>();
        private List<PivotGridField> columnDataFields = new List<PivotGridField>();

        public PivotGridControl()
        {
            Fields = new PivotGridFieldCollection(this);
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                ContextMenuStrip = new ContextMenuStrip()
            };
            grid.CellDoubleClick += Grid_CellDoubleClick;
            grid.ContextMenuStrip.Opening += FieldMenu_Opening;
            Controls.Add(grid);
        }

        public PivotGridFieldCollection Fields { get; private set; }
        public PivotGridOptionsPrint OptionsPrint { get; } = new PivotGridOptionsPrint();

        public event EventHandler<PivotGridCustomSummaryEventArgs> CustomSummary;
        public event EventHandler<PivotAreaChangingEventArgs> FieldAreaChanging;
        public event EventHandler<PivotFieldEventArgs> FieldAreaChanged;
        public event EventHandler<PivotCellEventArgs> CellDoubleClick;

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; RefreshData(); }
        }

        public string DataMember
        {
            get { return dataMember; }
            set { dataMember = value; RefreshData(); }
        }

        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; RefreshData(); }

        public void BestFit() { grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells); }

        internal bool RaiseFieldAreaChanging(PivotGridField field, PivotArea newArea)
        {
            var e = new PivotAreaChangingEventArgs(field, newArea);
            FieldAreaChanging?.Invoke(this, e);
            return e.Allow;
        }

        internal void RaiseFieldAreaChanged(PivotGridField field)
        {
            FieldAreaChanged?.Invoke(this, new PivotFieldEventArgs(field));
            RefreshData();
        }

        /// <summary>The value of a field in a source row; DBNull and unknown fields give null.</summary>
        internal object GetValue(object record, PivotGridField field)
        {
            var property = field == null || properties == null ? null : properties.Find(field.FieldName, true);
            object value = property == null ? null : property.GetValue(record);
            return value is DBNull ? null : value;
        }

        /// <summary>The source rows: a table (or the data member's table of a data set, else its first), a list source or a list.</summary>
        private List<object> Records()
        {
            var set = dataSource as DataSet;
            object source = set == null ? dataSource
                : !string.IsNullOrEmpty(dataMember) ? set.Tables[dataMember] : set.Tables.Count > 0 ? set.Tables[0] : null;
            var listSource = source as IListSource;
            var list = (listSource != null ? listSource.GetList() : source) as IList;
            var typed = list as ITypedList;
            properties = typed != null ? typed.GetItemProperties(null) : list != null && list.Count > 0 ? TypeDescriptor.GetProperties(list[0]) : null;
            return list == null ? new List<object>() : list.Cast<object>().ToList();
        }

        private List<PivotGridField> InArea(PivotArea area) { return Fields.Where(f => f.Area == area).ToList(); }

        /// <summary>Groups the source rows by the row (or column) fields' values, sorted by those values.</summary>
        private List<KeyValuePair<object[], List<object>>> Group(List<object> records, List<PivotGridField> fields)
        {
            var groups = new Dictionary<string, KeyValuePair<object[], List<object>>>();
            foreach (var record in records)
            {
                object[] values = fields.Select(f => GetValue(record, f)).ToArray();
                string key = string.Join("\u0001", values.Select(v => Convert.ToString(v)));
                KeyValuePair<object[], List<object>> group;
                if (!groups.TryGetValue(key, out group)) groups[key] = group = new KeyValuePair<object[], List<object>>(values, new List<object>());
                group.Value.Add(record);
            }
            return groups.Values.OrderBy(g => g.Key, Comparer<object[]>.Create(CompareValues)).ToList();
        }

        private static int CompareValues(object[] x, object[] y)
        {
            for (int i = 0; i < x.Length; i++)
            {
                int result = x[i] != null && y[i] != null && x[i].GetType() != y[i].GetType()
                    ? string.CompareOrdinal(x[i].ToString(), y[i].ToString()) : Comparer.Default.Compare(x[i], y[i]);
                if (result != 0) return result;
            }
            return 0;
        }

        /// <summary>A data field's summary of the given source rows, by its SummaryType; Custom asks the CustomSummary handlers.</summary>
        private object Summary(PivotGridField field, List<object> records)
        {
            if (field.SummaryType == PivotSummaryType.Custom)
            {
                var e = new PivotGridCustomSummaryEventArgs(this, field, records);
                CustomSummary?.Invoke(this, e);
                return e.CustomValue;
            }
            var values = records.Select(r => GetValue(r, field)).Where(v => v != null).ToList();
            if (field.SummaryType == PivotSummaryType.Count) return values.Count;
            if (values.Count == 0) return null;
            if (field.SummaryType == PivotSummaryType.Min) return values.OrderBy(v => v, Comparer<object>.Default).First();
            if (field.SummaryType == PivotSummaryType.Max) return values.OrderBy(v => v, Comparer<object>.Default).Last();
            var numbers = values.Where(v => v is IConvertible && !(v is string || v is DateTime || v is bool)).Select(v => Convert.ToDecimal(v)).ToList();
            if (numbers.Count == 0) return null;
            if (field.SummaryType == PivotSummaryType.Sum) return numbers.Sum();
            decimal mean = numbers.Average();
            if (field.SummaryType == PivotSummaryType.Average) return mean;
            bool sample = field.SummaryType == PivotSummaryType.StdDev || field.SummaryType == PivotSummaryType.Var;
            if (sample && numbers.Count < 2) return null;
            double variance = numbers.Sum(n => Math.Pow((double)(n - mean), 2)) / (numbers.Count - (sample ? 1 : 0));
            return field.SummaryType == PivotSummaryType.Var || field.SummaryType == PivotSummaryType.Varp ? variance : Math.Sqrt(variance);
        }

        /// <summary>
        /// Rebuilds the table: one row per value set of the row fields (and a grand total row), one column per
        /// value set of the column fields and data field (and a grand total column per data field).
        /// </summary>
        public void RefreshData()
        {
            if (initializing) return;
            var records = Records();
            List<PivotGridField> rowFields = InArea(PivotArea.RowArea), columnFields = InArea(PivotArea.ColumnArea), dataFields = InArea(PivotArea.DataArea);
            var rowGroups = Group(records, rowFields);
            var columnGroups = Group(records, columnFields);
            // This stub adds only one grand total row and one grand total column set. DevExpress
            // by default also shows subtotals for each outer row and column field value when
            // several fields share an area.
            if (rowFields.Count > 0 && records.Count > 0) rowGroups.Add(new KeyValuePair<object[], List<object>>(null, records));
            if (columnFields.Count > 0 && records.Count > 0) columnGroups.Add(new KeyValuePair<object[], List<object>>(null, records));

            var headerTexts = rowFields.Select(f => f.ToString()).ToList();
            columnDataFields = rowFields.Select(f => (PivotGridField)null).ToList();
            foreach (var column in columnGroups)
                foreach (var field in dataFields)
                {
                    string columnText = column.Key == null ? GrandTotalText : string.Join(" | ", column.Key.Select(v => Convert.ToString(v)));
                    headerTexts.Add(columnFields.Count == 0 ? field.ToString() : dataFields.Count == 1 ? columnText : columnText + " | " + field);
                    columnDataFields.Add(field);
                }
            header = headerTexts.ToArray();

            cells = new List<object[]>();
            foreach (var row in rowGroups)
            {
                var line = row.Key == null ? rowFields.Select((f, i) => i == 0 ? (object)GrandTotalText : null).ToList() : row.Key.ToList();
                var inRow = new HashSet<object>(row.Value);
                foreach (var column in columnGroups)
                    foreach (var field in dataFields)
                        line.Add(Summary(field, column.Value.Where(inRow.Contains).ToList()));
                cells.Add(line.ToArray());
            }

            grid.Rows.Clear();
            grid.Columns.Clear();
            foreach (string text in header) grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = text, SortMode = DataGridViewColumnSortMode.NotSortable });
            // Every cell is shown as Convert.ToString of its value, so the field's display format
            // is ignored, unlike DevExpress, which formats cells by the field's cell format.
            if (header.Length > 0) foreach (var line in cells) grid.Rows.Add(line.Select(v => (object)Convert.ToString(v)).ToArray());
        }

        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.ColumnIndex >= columnDataFields.Count) return;
            CellDoubleClick?.Invoke(this, new PivotCellEventArgs(columnDataFields[e.ColumnIndex], cells[e.RowIndex][e.ColumnIndex]));
        }

        /// <summary>The grid's menu moves a field to another area, as dragging its header does.</summary>
        private void FieldMenu_Opening(object sender, CancelEventArgs e)
        {
            var menu = grid.ContextMenuStrip;
            menu.Items.Clear();
            foreach (var field in Fields)
            {
                var item = new ToolStripMenuItem(field + " (" + field.Area + ")");
                foreach (PivotArea area in Enum.GetValues(typeof(PivotArea)))
                {
                    PivotArea target = area;
                    PivotGridField moved = field;
                    item.DropDownItems.Add(area.ToString(), null, (s, a) => moved.Area = target).Enabled = area != field.Area;
                }
                menu.Items.Add(item);
            }
            e.Cancel = Fields.Count == 0;
        }

        /// <summary>The filter headers (when asked for), the header row unless column headers are off, and the rows.</summary>
        IEnumerable<string[]> IPrintable.GetPrintRows()
        {
            var filters = InArea(PivotArea.FilterArea);
            if (OptionsPrint.PrintFilterHeaders == DefaultBoolean.True && filters.Count > 0) yield return filters.Select(f => f.ToString()).ToArray();
            if (OptionsPrint.PrintColumnHeaders != DefaultBoolean.False) yield return header;
            foreach (var line in cells) yield return line.Select(v => Convert.ToString(v)).ToArray();
        }

        public void SaveLayoutToStream(Stream stream) { SaveLayoutToStream(stream, null); }
        /// <summary>
        /// The options argument is ignored. Only each field's place, name, caption, area and
        /// summary type are written, in this stub's own XML shape, far less than a DevExpress
        /// layout holds.
        /// </summary>
        public void SaveLayoutToStream(Stream stream, OptionsLayoutBase options) { Layout().Save(stream); }
        public void SaveLayoutToXml(string xmlFile) { SaveLayoutToXml(xmlFile, null); }
        public void SaveLayoutToXml(string xmlFile, OptionsLayoutBase options) { Layout().Save(xmlFile); }
        public void RestoreLayoutFromStream(Stream stream) { RestoreLayout(XElement.Load(stream)); }
        /// <summary>
        /// The options argument is ignored, and only a layout saved by this stub's own XML shape
        /// can be read back.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream, OptionsLayoutBase options) { RestoreLayout(XElement.Load(stream)); }
        public void RestoreLayoutFromXml(string xmlFile) { RestoreLayout(XElement.Load(xmlFile)); }
        public void RestoreLayoutFromXml(string xmlFile, OptionsLayoutBase options) { RestoreLayout(XElement.Load(xmlFile)); }

        private XElement Layout()
        {
            return new XElement("PivotGridLayout", Fields.Select((f, i) => new XElement("Field",
                new XAttribute("Index", i), new XAttribute("FieldName", f.FieldName ?? ""), new XAttribute("Caption", f.Caption ?? ""),
                new XAttribute("Area", f.Area), new XAttribute("SummaryType", f.SummaryType))));
        }

        /// <summary>Puts each saved field (found by its place, else by its name) back in its area with its caption and summary.</summary>
        private void RestoreLayout(XElement layout)
        {
            foreach (var element in layout.Elements("Field"))
            {
                int index = (int)element.Attribute("Index");
                string name = (string)element.Attribute("FieldName");
                var field = index < Fields.Count && Fields[index].FieldName == name ? Fields[index] : Fields[name];
                if (field == null) continue;
                field.RestoreArea((PivotArea)Enum.Parse(typeof(PivotArea), (string)element.Attribute("Area")));
                field.SummaryType = (PivotSummaryType)Enum.Parse(typeof(PivotSummaryType), (string)element.Attribute("SummaryType"));
                field.Caption = (string)element.Attribute("Caption") == "" ? null : (string)element.Attribute("Caption");
            }
            RefreshData();
        }
    }
}
