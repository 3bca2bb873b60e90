// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemComboBox: a combo box's list of items.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemComboBox : RepositoryItem
    {
        public RepositoryItemComboBox() : this(new ComboBox().Items) { }

        public RepositoryItemComboBox(ComboBox.ObjectCollection items) { Items = new ComboBoxItemCollection(items); }

        public ComboBoxItemCollection Items { get; }
    }
}
