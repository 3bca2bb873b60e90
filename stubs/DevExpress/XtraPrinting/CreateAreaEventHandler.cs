// Stands in for DevExpress.XtraPrinting.CreateAreaEventHandler.
namespace DevExpress.XtraPrinting
{
    public delegate void CreateAreaEventHandler(object sender, CreateAreaEventArgs e);
}
