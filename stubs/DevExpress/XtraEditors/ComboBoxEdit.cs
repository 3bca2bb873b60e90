// Stands in for DevExpress.XtraEditors.ComboBoxEdit, built on a drop-down list ComboBox; setting Text selects the item showing it.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public partial class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemComboBox(Items);
        }

        public RepositoryItemComboBox Properties { get; }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                int index = FindStringExact(value);
                if (index >= 0) SelectedIndex = index;
                else base.Text = value;
            }
        }
    }
}
