// Stands in for DevExpress.XtraBars.BarItemPaintStyle.
namespace DevExpress.XtraBars
{
    public enum BarItemPaintStyle
    {
        Standard = 0,
        Caption = 1,
        CaptionInMenu = 2,
        CaptionGlyph = 3
    }
}
