// Stands in for DevExpress.XtraGrid.Views.Grid.GridOptionsBehavior.
namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool AutoExpandAllGroups { get; set; }
        public bool KeepGroupExpandedOnSorting { get; set; }
        public bool SummariesIgnoreNullValues { get; set; }
    }
}
