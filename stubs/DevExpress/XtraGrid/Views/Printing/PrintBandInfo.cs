// Stands in for DevExpress.XtraGrid.Views.Printing.PrintBandInfo: where a band header prints.
using System.Drawing;
using DevExpress.XtraGrid.Views.BandedGrid;

namespace DevExpress.XtraGrid.Views.Printing
{
    public partial class PrintBandInfo
    {
        public GridBand Band { get; set; }
        public Rectangle Bounds { get; set; }
    }
}
