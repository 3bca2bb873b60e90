// Stands in for DevExpress.XtraEditors.Repository.RepositoryItem.AllowFocused.
namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        public bool AllowFocused { get; set; } = true;
    }
}
