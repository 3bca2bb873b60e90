// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit: a checked combo's items, bound to a data source.
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemCheckedComboBoxEdit : RepositoryItem
    {
        private object dataSource;
        private string displayMember, valueMember;

        /// <summary>The drop-down list: one check box per source row, showing DisplayMember and keeping ValueMember.</summary>
        internal CheckedListBox List { get; } = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.None };

        public object DataSource { get { return dataSource; } set { dataSource = value; Rebuild(); } }
        public string DisplayMember { get { return displayMember; } set { displayMember = value; Rebuild(); } }
        public string ValueMember { get { return valueMember; } set { valueMember = value; Rebuild(); } }
        public char SeparatorChar { get; set; } = ',';

        /// <summary>The checked items' values joined by the separator and a space ("1, 2"); an empty string when none is checked.</summary>
        public object GetCheckedItems()
        {
            return string.Join(SeparatorChar + " ", List.CheckedItems.Cast<Item>().Select(i => System.Convert.ToString(i.Value)));
        }

        internal string CheckedText()
        {
            return string.Join(SeparatorChar + " ", List.CheckedItems.Cast<Item>().Select(i => i.Text));
        }

        private void Rebuild()
        {
            List.Items.Clear();
            var list = (dataSource is IListSource ? ((IListSource)dataSource).GetList() : dataSource) as IList;
            if (list == null) return;
            foreach (object row in list)
            {
                var properties = TypeDescriptor.GetProperties(row);
                PropertyDescriptor display = string.IsNullOrEmpty(displayMember) ? null : properties.Find(displayMember, true);
                PropertyDescriptor value = string.IsNullOrEmpty(valueMember) ? null : properties.Find(valueMember, true);
                object v = value == null ? row : value.GetValue(row);
                List.Items.Add(new Item { Value = v, Text = System.Convert.ToString(display == null ? v : display.GetValue(row)) });
            }
        }

        private class Item
        {
            public object Value;
            public string Text;
            public override string ToString() { return Text; }
        }
    }
}
