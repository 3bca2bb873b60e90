// Stands in for DevExpress.XtraEditors.Controls.EditorButton.
namespace DevExpress.XtraEditors.Controls
{
    public partial class EditorButton
    {
        public bool Visible { get; set; } = true;
        public string Caption { get; set; }
    }
}
