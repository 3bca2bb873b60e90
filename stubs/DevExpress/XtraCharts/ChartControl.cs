// Stands in for DevExpress.XtraCharts.ChartControl: a chart kept as data (titles, series and their points), painted as plain text.
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace DevExpress.XtraCharts
{
    public partial class ChartControl : Control
    {
        private object _dataSource;

        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();
        public SeriesCollection Series { get; } = new SeriesCollection();

        /// <summary>
        /// Rows of a DataTable/DataView/list: each series takes one point per row from its argument and value members.
        /// </summary>
        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; BindSeries(); }
        }

        /// <summary>
        /// Layout format: &lt;layout&gt; holding &lt;title Text=""/&gt; and &lt;series Name="" ArgumentDataMember="" ValueDataMembers="a;b"/&gt;.
        /// </summary>
        public void LoadFromStream(Stream stream)
        {
            // Only this simplified format is read, not the XML layout files that DevExpress's
            // ChartControl loads.
            XElement root = XDocument.Load(new StreamReader(stream)).Root;
            Titles.Clear();
            Series.Clear();
            foreach (XElement title in root.Elements("title"))
                Titles.Add(new ChartTitle { Text = (string)title.Attribute("Text") });
            foreach (XElement element in root.Elements("series"))
            {
                var series = new Series((string)element.Attribute("Name")) { ArgumentDataMember = (string)element.Attribute("ArgumentDataMember") };
                series.ValueDataMembers.AddRange(((string)element.Attribute("ValueDataMembers") ?? "").Split(';').Where(m => m.Length > 0));
                Series.Add(series);
            }
            BindSeries();
        }

        private void BindSeries()
        {
            IList rows = (_dataSource as IListSource)?.GetList() ?? _dataSource as IList;
            if (rows == null) return;
            PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(rows);
            foreach (Series series in Series.Where(s => s.ArgumentDataMember != null))
            {
                series.Points.Clear();
                foreach (object row in rows)
                {
                    double[] values = series.ValueDataMembers.Select(m => System.Convert.ToDouble(properties[m].GetValue(row) is System.DBNull ? 0 : properties[m].GetValue(row))).ToArray();
                    series.Points.Add(new SeriesPoint(properties[series.ArgumentDataMember].GetValue(row), values));
                }
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Text lines take the place of the chart that DevExpress's ChartControl draws.
            var lines = Titles.Select(t => t.Text).Concat(Series.SelectMany(s => s.Points.Select(p => s.Name + " " + p.Argument + ": " + string.Join("; ", p.Values))));
            e.Graphics.DrawString(string.Join("\n", lines), Font, Brushes.Black, 4, 4);
        }
    }
}
