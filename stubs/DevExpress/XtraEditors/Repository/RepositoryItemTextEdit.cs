// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemTextEdit: a text editor's settings, with how its cells export.
namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemTextEdit : RepositoryItem
    {
        public ExportMode ExportMode { get; set; }
    }
}
