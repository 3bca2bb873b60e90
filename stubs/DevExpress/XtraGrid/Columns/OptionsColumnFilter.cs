// Stands in for DevExpress.XtraGrid.Columns.OptionsColumnFilter.
namespace DevExpress.XtraGrid.Columns
{
    public partial class OptionsColumnFilter
    {
        public FilterPopupMode FilterPopupMode { get; set; }
    }
}
