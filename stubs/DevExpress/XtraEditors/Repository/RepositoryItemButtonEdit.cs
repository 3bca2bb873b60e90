// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit: an editor with buttons.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemButtonEdit : RepositoryItem
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }
}
