// Stands in for DevExpress.XtraGrid.OptionsColumnLayout: how columns are stored and restored in a layout.
namespace DevExpress.XtraGrid
{
    public partial class OptionsColumnLayout
    {
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool StoreLayout { get; set; }
        public bool AddNewColumns { get; set; } = true;
        public bool RemoveOldColumns { get; set; } = true;
    }
}
