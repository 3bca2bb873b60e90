// Stands in for DevExpress.XtraEditors.Controls.ComboBoxItemCollection: the items of a combo box, kept in its list.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public partial class ComboBoxItemCollection
    {
        private readonly ComboBox.ObjectCollection items;

        public ComboBoxItemCollection(ComboBox.ObjectCollection items) { this.items = items; }

        public int Count { get { return items.Count; } }
        public object this[int index] { get { return items[index]; } }
        public int Add(object item) { return items.Add(item); }
        public void AddRange(object[] range) { items.AddRange(range); }
        public void Clear() { items.Clear(); }
    }
}
