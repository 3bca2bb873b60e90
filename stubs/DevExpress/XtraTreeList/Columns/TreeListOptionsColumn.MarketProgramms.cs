// Stands in for DevExpress.XtraTreeList.Columns.TreeListOptionsColumn.ReadOnly.
namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListOptionsColumn
    {
        /// <summary>
        /// This stub only stores the flag, while in DevExpress it makes the column's cells
        /// read-only.
        /// </summary>
        public bool ReadOnly { get; set; }
    }
}
