// Stands in for DevExpress.XtraGrid.Columns.FilterPopupMode.
namespace DevExpress.XtraGrid.Columns
{
    public enum FilterPopupMode { Default, List, CheckedList, DateSmart }
}
