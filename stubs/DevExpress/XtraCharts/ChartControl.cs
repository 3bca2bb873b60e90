// Stands in for DevExpress.XtraCharts.ChartControl: a chart kept as data (titles, series and their points), painted as plain text.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraCharts
{
    public partial class ChartControl : Control
    {
        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();
        public SeriesCollection Series { get; } = new SeriesCollection();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var lines = Titles.Select(t => t.Text).Concat(Series.SelectMany(s => s.Points.Select(p => s.Name + " " + p.Argument + ": " + string.Join("; ", p.Values))));
            e.Graphics.DrawString(string.Join("\n", lines), Font, Brushes.Black, 4, 4);
        }
    }
}
