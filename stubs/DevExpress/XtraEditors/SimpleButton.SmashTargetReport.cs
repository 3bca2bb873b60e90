// Stands in for DevExpress.XtraEditors.SimpleButton: the index of its image in ImageList (kept, not painted).
namespace DevExpress.XtraEditors
{
    public partial class SimpleButton
    {
        public new int ImageIndex { get; set; }
    }
}
