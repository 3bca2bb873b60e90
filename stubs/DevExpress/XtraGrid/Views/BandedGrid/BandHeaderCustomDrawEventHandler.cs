// Stands in for DevExpress.XtraGrid.Views.BandedGrid.BandHeaderCustomDrawEventHandler.
namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public delegate void BandHeaderCustomDrawEventHandler(object sender, BandHeaderCustomDrawEventArgs e);
}
