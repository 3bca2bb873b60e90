// Stands in for DevExpress.XtraGrid.Localization.GridStringId: ids of the grid's built-in captions.
namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId { GridGroupPanelText, MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnGroup, MenuColumnUnGroup, MenuColumnBestFit, PopupFilterAll, PopupFilterBlanks, PopupFilterNonBlanks }
}
