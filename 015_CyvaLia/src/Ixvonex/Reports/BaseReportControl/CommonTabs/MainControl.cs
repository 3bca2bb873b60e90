/*
 * Holds one docked grid bound to the table given to the constructor, writes its rows to a file,
 * and saves and restores the view's layout as bytes. The layout buffer is static, so every
 * MainControl shares it: SaveLayout on one grid overwrites it, and RestoreLayout on any grid
 * applies the latest save.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;

namespace Ixvonex.Reports.BaseReportControl.CommonTabs
{
    /// <summary>
    /// A report tab's grid. Its layout is kept between loads, so a reloaded report keeps the user's
    /// arrangement.
    /// </summary>
    class MainControl : XtraUserControl
    {
        private static byte[] _savedLayout;

        private GridControl gridControl;
        private GridView gridView;

        public MainControl(DataTable data)
        {
            InitializeComponent();
            // InitializeComponent has to run first, because it creates the gridControl that the
            // data is bound to.
            gridControl.DataSource = data;
        }

        public GridControl Grid
        {
            get { return gridControl; }
        }

        /// <summary>
        /// Writes the grid's rows to the file in the chosen format: xls and xlsx by the grid, the others
        /// through a link of the grid, whose printing system writes each of them.
        /// </summary>
        public void Export(string path, ExportToType exportType)
        {
            if (exportType == ExportToType.Xlsx)
            {
                gridControl.ExportToXlsx(path);
                return;
            }
            if (exportType == ExportToType.Xls)
            {
                gridControl.ExportToXls(path);
                return;
            }
            // Formats other than xls and xlsx go through a new printing system, and CreateDocument
            // must build its pages before any export call can write them.
            var link = new PrintableComponentLink(new PrintingSystem()) { Component = gridControl };
            link.CreateDocument();
            switch (exportType)
            {
                case ExportToType.Rtf: link.PrintingSystem.ExportToRtf(path); break;
                case ExportToType.Html: link.PrintingSystem.ExportToHtml(path); break;
                case ExportToType.Mht: link.PrintingSystem.ExportToMht(path); break;
                case ExportToType.Csv: link.PrintingSystem.ExportToCsv(path); break;
                case ExportToType.Pdf: link.PrintingSystem.ExportToPdf(path); break;
                case ExportToType.Bmp: link.PrintingSystem.ExportToImage(path); break;
                // Any type not matched above falls back to plain text.
                default: link.PrintingSystem.ExportToText(path); break;
            }
        }

        public void SaveLayout()
        {
            using (var stream = new MemoryStream())
            {
                gridView.SaveLayoutToStream(stream);
                _savedLayout = stream.ToArray();
            }
        }

        public void RestoreLayout()
        {
            // Until some grid has saved a layout, the view keeps its default arrangement.
            if (_savedLayout == null)
                return;

            using (var stream = new MemoryStream(_savedLayout))
            {
                gridView.RestoreLayoutFromStream(stream);
            }
        }

        private void InitializeComponent()
        {
            gridControl = new GridControl();
            gridView = new GridView(gridControl);
            gridControl.MainView = gridView;
            gridControl.Dock = DockStyle.Fill;
            Controls.Add(gridControl);
            Dock = DockStyle.Fill;
        }
    }
}
