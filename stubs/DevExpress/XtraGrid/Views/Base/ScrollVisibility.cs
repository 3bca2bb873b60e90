// Stands in for DevExpress.XtraGrid.Views.Base.ScrollVisibility.
namespace DevExpress.XtraGrid.Views.Base
{
    public enum ScrollVisibility { Never, Always, Auto }
}
