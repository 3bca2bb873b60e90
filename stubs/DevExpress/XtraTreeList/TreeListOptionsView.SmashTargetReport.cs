// Stands in for DevExpress.XtraTreeList.TreeListOptionsView: column headers and indicator (kept, not painted).
namespace DevExpress.XtraTreeList
{
    public partial class TreeListOptionsView
    {
        public bool ShowColumns { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }
}
