// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemComboBox: its buttons, null input and text editing options.
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemComboBox
    {
        public DefaultBoolean AllowNullInput { get; set; }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
    }
}
