// Stands in for DevExpress.XtraTreeList.Columns.TreeListColumn: its column options.
namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListColumn
    {
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
    }
}
