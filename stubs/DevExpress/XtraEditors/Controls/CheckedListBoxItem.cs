// Stands in for DevExpress.XtraEditors.Controls.CheckedListBoxItem: a value with the text a checked list shows for it.
namespace DevExpress.XtraEditors.Controls
{
    public partial class CheckedListBoxItem
    {
        public CheckedListBoxItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
        public override string ToString() { return Description; }
    }
}
