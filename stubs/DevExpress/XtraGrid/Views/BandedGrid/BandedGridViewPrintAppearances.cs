// Stands in for DevExpress.XtraGrid.Views.BandedGrid.BandedGridViewPrintAppearances: print appearances with the band panel.
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public partial class BandedGridViewPrintAppearances : GridViewPrintAppearances
    {
        public AppearanceObject BandPanel { get; } = new AppearanceObject();
    }
}
