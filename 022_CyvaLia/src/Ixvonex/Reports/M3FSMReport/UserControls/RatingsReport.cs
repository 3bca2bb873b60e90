/*
 * Shows two read-only rating tables side by side, each inside a captioned group. UpdateReport
 * fills both from DataAccessProvider.GetRating with the same DsmId and ReportDate: the flag false
 * feeds the left grid and true feeds the right one. OnResize keeps the right group at half the
 * control's width.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.M3FSMReport.DataProvider;

namespace Ixvonex.Reports.M3FSMReport.UserControls
{
    /// <summary>
    /// Рейтинги M3: 6.3 по M1 и 6.4 по продукции, каждый в своей группе
    /// </summary>
    public class RatingsReport : XtraUserControl
    {
        internal GridControl gridByM1;
        internal GridControl gridByProduct;
        private GroupControl groupByM1;
        private GroupControl groupByProduct;

        public RatingsReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Загружает оба рейтинга для M3 и даты данных из настроек
        /// </summary>
        public void UpdateReport(M3FSMSettingsForm settings)
        {
            // The first argument picks which rating comes back: false for the M1 table here, true
            // for the product table on the next line.
            gridByM1.DataSource = DataAccessProvider.GetRating(false, settings.DsmId, settings.ReportDate);
            gridByProduct.DataSource = DataAccessProvider.GetRating(true, settings.DsmId, settings.ReportDate);
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Integer half of the width, so at 801 pixels the right group gets 400 and the Fill
            // group keeps the other 401.
            groupByProduct.Width = Width / 2;
        }

        /// <summary>
        /// Each grid gets its own GridView with editing and the group-by panel turned off, and
        /// fills its parent group.
        /// </summary>
        private static GridControl CreateGrid()
        {
            var grid = new GridControl { Dock = DockStyle.Fill };
            var view = new GridView(grid);
            view.OptionsBehavior.Editable = false;
            view.OptionsView.ShowGroupPanel = false;
            grid.MainView = view;
            return grid;
        }

        private void InitializeComponent()
        {
            gridByM1 = CreateGrid();
            gridByProduct = CreateGrid();
            groupByM1 = new GroupControl { Text = Resource.Page6_3, Dock = DockStyle.Fill };
            groupByProduct = new GroupControl { Text = Resource.Page6_4, Dock = DockStyle.Right };
            groupByM1.Controls.Add(gridByM1);
            groupByProduct.Controls.Add(gridByProduct);
            Controls.Add(groupByM1);
            Controls.Add(groupByProduct);
        }
    }
}
