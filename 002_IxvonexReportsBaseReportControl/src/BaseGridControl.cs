using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using Ixvonex.Reports.BaseReportControl.DataAccess;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.ConfigXmlParser.Model;

namespace Ixvonex.Reports.BaseReportControl
{
    /// <summary>
    /// Shows one result table of a configured table in a grid laid out by the table's grid layout;
    /// saves edited rows through the table's NonQuery queries.
    /// </summary>
    public class BaseGridControl : XtraUserControl
    {
        private const int RowHeight = 20;
        private const int HeaderHeight = 45;
        private const int MaxHeight = 400;
        private const int ChartSize = 300;

        private readonly CustomGridControl _gridControl;
        private readonly ChartControl _chartControl;
        private readonly Table _table;

        public bool isOffReport;

        public BaseGridControl(Table table, DataTable dataTable)
        {
            _table = table;
            _gridControl = new CustomGridControl { Dock = DockStyle.Fill };
            Controls.Add(_gridControl);

            CustomGridView view = DefaultView;
            if (table.Body != null)
            {
                view.ConfigureGridView(table.Body.GridXml);
            }
            // The footer shows the total summaries that the table's layout defines.
            view.OptionsView.ShowFooter = view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Any(c => c.SummaryItem.SummaryType != DevExpress.Data.SummaryItemType.None);
            view.FillData(dataTable);
            // Without a stored layout every field of the result is shown.
            if (view.Columns.Count == 0)
            {
                view.PopulateColumns();
            }
            view.OptionsView.ShowBands = !table.HideHeader;
            view.OptionsBehavior.Editable = !IsReadOnlyTable;

            Dock = DockStyle.Top;
            Height = Math.Min(MaxHeight, HeaderHeight + view.RowCount * RowHeight);

            // A chart table shows its chart alone, a grid-chart table beside or over its grid, where
            // the table's position puts it.
            if ((table.Mode == ShowMode.Chart || table.Mode == ShowMode.GridChart) && table.Body != null && !string.IsNullOrEmpty(table.Body.ChartXml))
            {
                _chartControl = new ChartControl { Dock = GetChartDock(table.Position), Width = ChartSize, Height = ChartSize };
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(WebUtility.HtmlDecode(table.Body.ChartXml))))
                {
                    _chartControl.LoadFromStream(stream);
                }
                _chartControl.DataSource = dataTable;
                Controls.Add(_chartControl);
                if (table.Mode == ShowMode.Chart)
                {
                    _gridControl.Visible = false;
                    Height = ChartSize;
                }
                else if (_chartControl.Dock == DockStyle.Top || _chartControl.Dock == DockStyle.Bottom)
                {
                    Height += ChartSize;
                }
                else
                {
                    Height = Math.Max(Height, ChartSize);
                }
            }
        }

        private static DockStyle GetChartDock(ChartPosition position)
        {
            switch (position)
            {
                case ChartPosition.Left:
                    return DockStyle.Left;
                case ChartPosition.Right:
                    return DockStyle.Right;
                case ChartPosition.Top:
                    return DockStyle.Top;
                default:
                    return DockStyle.Bottom;
            }
        }

        /// <summary>
        /// The chart of a chart table, null for a grid table.
        /// </summary>
        public ChartControl ChartControl
        {
            get { return _chartControl; }
        }

        public CustomGridControl GridControl
        {
            get { return _gridControl; }
        }

        public CustomGridView DefaultView
        {
            get { return (CustomGridView)_gridControl.DefaultView; }
        }

        /// <summary>
        /// A table without a NonQuery (save) query cannot be edited.
        /// </summary>
        public bool IsReadOnlyTable
        {
            get { return _table.Queries == null || !_table.Queries.Any(q => q.SqlQueryType == SQLQueryType.NonQuery); }
        }

        public void AppendLinks(LinkCollection links)
        {
            links.Add(new PrintableComponentLink { Component = _gridControl });
        }

        /// <summary>
        /// Runs the table's NonQuery queries once for every added or changed row, each parameter
        /// taking the row's value of the column with the parameter's name (without "@"), else its
        /// default. Returns true when a row was saved.
        /// </summary>
        public bool SaveChanges()
        {
            var view = DefaultView.DataSource as DataView;
            if (view == null || IsReadOnlyTable)
            {
                return false;
            }

            bool saved = false;
            foreach (DataRow row in view.Table.Rows)
            {
                if (row.RowState != DataRowState.Added && row.RowState != DataRowState.Modified)
                {
                    continue;
                }

                foreach (Query query in _table.Queries.Where(q => q.SqlQueryType == SQLQueryType.NonQuery))
                {
                    SqlParameter[] parameters = (query.Parameters ?? new Parameter[0]).Select(p =>
                    {
                        SqlParameter parameter = p.ConvertToSqlParameter();
                        string column = p.Name.TrimStart('@');
                        if (row.Table.Columns.Contains(column))
                        {
                            parameter.Value = row[column];
                        }
                        return parameter;
                    }).ToArray();
                    DataAccessLayer.ExecuteNonQueryStoredProcedure(query.Name, parameters);
                }
                saved = true;
            }

            if (saved)
            {
                view.Table.AcceptChanges();
            }
            return saved;
        }
    }
}
