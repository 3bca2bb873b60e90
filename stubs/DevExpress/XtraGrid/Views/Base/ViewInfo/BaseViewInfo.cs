// Stands in for DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo; nothing calls it, its namespace is imported (part 011).
namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    public partial class BaseViewInfo
    {
    }
}
