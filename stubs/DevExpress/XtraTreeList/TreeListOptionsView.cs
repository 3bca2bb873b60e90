// Stands in for DevExpress.XtraTreeList.TreeListOptionsView.
namespace DevExpress.XtraTreeList
{
    public partial class TreeListOptionsView
    {
        public bool ShowCheckBoxes { get; set; }
    }
}
