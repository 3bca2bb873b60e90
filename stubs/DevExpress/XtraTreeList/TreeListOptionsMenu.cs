// Stands in for DevExpress.XtraTreeList.TreeListOptionsMenu (kept, no menus are shown).
namespace DevExpress.XtraTreeList
{
    public partial class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
    }
}
