// Stands in for DevExpress.XtraGrid.Views.BandedGrid.BandHeaderCustomDrawEventArgs: a band header being painted.
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public partial class BandHeaderCustomDrawEventArgs : CustomDrawObjectEventArgs
    {
        public BandHeaderCustomDrawEventArgs(GraphicsCache cache, GridBand band, HeaderObjectInfoArgs info)
            : base(cache, info, band == null ? null : band.AppearanceHeader)
        {
            Band = band;
        }
        public GridBand Band { get; private set; }
    }
}
