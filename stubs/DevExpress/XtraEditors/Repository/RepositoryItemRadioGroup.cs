// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup: a radio group's settings and choices.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemRadioGroup : RepositoryItem
    {
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
    }
}
