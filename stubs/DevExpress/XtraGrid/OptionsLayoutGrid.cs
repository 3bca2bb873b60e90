// Stands in for DevExpress.XtraGrid.OptionsLayoutGrid: what a saved grid layout stores.
using DevExpress.Utils;

namespace DevExpress.XtraGrid
{
    public partial class OptionsLayoutGrid : OptionsLayoutBase
    {
        public OptionsColumnLayout Columns { get; } = new OptionsColumnLayout();
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool StoreDataSettings { get; set; }
        public bool StoreVisualOptions { get; set; }
    }
}
