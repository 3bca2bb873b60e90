// Stands in for DevExpress.XtraTreeList.Columns.TreeListOptionsColumn (kept; the tree's cells are not edited in place).
namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }
}
