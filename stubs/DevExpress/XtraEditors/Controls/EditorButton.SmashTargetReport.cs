// Stands in for DevExpress.XtraEditors.Controls.EditorButton: a button of a predefined kind.
namespace DevExpress.XtraEditors.Controls
{
    public partial class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        public ButtonPredefines Kind { get; set; }
    }
}
