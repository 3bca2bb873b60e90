/*
 * Turns the table tab's band data into a table of shares beside their fitted trend values and
 * shows it read-only. TableTab_DataSourceChanged fits one PolynomHelper per share column with PTC
 * as the argument, evaluates it at each row's PTC and passes the result to SetSource.
 */
using System;
using System.Data;
using System.Linq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using CyvaLia.RPTCAnalysis.Constants;
using CyvaLia.RPTCAnalysis.Data;
using CyvaLia.RPTCAnalysis.Utility;

namespace CyvaLia.RPTCAnalysis.UserControls
{
    /// <summary>
    /// Charts tab: each POC share of the table tab by PTC beside the cubic trend that
    /// PolynomHelper fits to it.
    /// </summary>
    public class TrendTab : BaseTabReport, IReportTab
    {
        /// <summary>
        /// The order here fixes both the column order of the trend table and the index that pairs
        /// each field with its helper.
        /// </summary>
        internal static readonly string[] ShareFields = { FieldNames.ST1SKU1POCPercent, FieldNames.ST2SKU1POCPercent, FieldNames.ST1SKU2POCPercent, FieldNames.ST2SKU2POCPercent };

        private GridControl gridControl;
        private GridView gridView;

        public TrendTab()
        {
            TabName = Localization.Resource.Charts;
            gridControl = new GridControl { Dock = System.Windows.Forms.DockStyle.Fill };
            gridView = new GridView { GridControl = gridControl };
            gridView.OptionsBehavior.Editable = false;
            gridControl.MainView = gridView;
            Controls.Add(gridControl);

            SourceInitializedEvent += source =>
            {
                gridControl.DataSource = source;
                // Columns are fitted to their content after every new source.
                gridView.BestFitColumns();
            };
        }

        /// <summary>
        /// Takes the table tab's bands (PTC and the shares) and shows each share with its trend value.
        /// </summary>
        internal void TableTab_DataSourceChanged(DataTable viewData)
        {
            DataTable trend = new DataTable();
            trend.Columns.Add(FieldNames.PTC, typeof(decimal));
            // ToArray runs the lambda at once, so all columns exist and every helper is fitted
            // before the first row is built.
            PolynomHelper[] helpers = ShareFields.Select(field =>
            {
                trend.Columns.Add(field, typeof(decimal));
                trend.Columns.Add(field + " " + FieldNames.TREND, typeof(decimal));
                PolynomHelper helper = new PolynomHelper();
                helper.CalcCoeficients(viewData, FieldNames.PTC, field);
                return helper;
            }).ToArray();

            foreach (DataRow row in viewData.Rows)
            {
                DataRow trendRow = trend.NewRow();
                // PTC and share cells must hold non-null decimals; Field<decimal> throws on
                // DBNull.
                decimal ptc = row.Field<decimal>(FieldNames.PTC);
                trendRow[FieldNames.PTC] = ptc;
                for (int i = 0; i < ShareFields.Length; i++)
                {
                    // Math.Round on decimal rounds half to even: 12.345 becomes 12.34.
                    trendRow[ShareFields[i]] = Math.Round(row.Field<decimal>(ShareFields[i]), 2);
                    // Trend columns are named as the share field, a space, then TREND.
                    trendRow[ShareFields[i] + " " + FieldNames.TREND] = Math.Round(helpers[i].GetTrendParamValue(ptc), 2);
                }
                trend.Rows.Add(trendRow);
            }
            SetSource(trend);
        }

        internal override DevExpress.XtraPrintingLinks.CompositeLink ExportTo(Ixvonex.Reports.BaseReportControl.ExportToType exportType, DevExpress.XtraPrintingLinks.CompositeLink compositeLink)
        {
            return ExportGridControlTo(gridControl, compositeLink, exportType);
        }
    }
}
