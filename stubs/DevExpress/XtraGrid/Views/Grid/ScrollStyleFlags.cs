// Stands in for DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum ScrollStyleFlags { None, LiveVertScroll, LiveHorzScroll, Default }
}
