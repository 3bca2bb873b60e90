// Stands in for DevExpress.XtraGrid.Columns.OptionsColumnFilter: whether a column may be filtered (kept, not enforced).
namespace DevExpress.XtraGrid.Columns
{
    public partial class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
    }
}
