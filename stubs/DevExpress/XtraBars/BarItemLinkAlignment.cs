// Stands in for DevExpress.XtraBars.BarItemLinkAlignment.
namespace DevExpress.XtraBars
{
    public enum BarItemLinkAlignment
    {
        Default = 0,
        Left = 1,
        Right = 2
    }
}
