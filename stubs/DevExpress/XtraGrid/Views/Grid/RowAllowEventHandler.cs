// Stands in for DevExpress.XtraGrid.Views.Grid.RowAllowEventHandler.
namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);
}
