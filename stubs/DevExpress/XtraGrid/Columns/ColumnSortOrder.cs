// Stands in for DevExpress.Data.ColumnSortOrder as used through grid columns.
namespace DevExpress.XtraGrid.Columns
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}
