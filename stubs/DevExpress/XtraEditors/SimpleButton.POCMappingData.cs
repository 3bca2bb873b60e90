// Stands in for DevExpress.XtraEditors.SimpleButton: its ImageList takes an image collection (kept, not painted).
namespace DevExpress.XtraEditors
{
    public partial class SimpleButton
    {
        public new object ImageList { get; set; }
    }
}
