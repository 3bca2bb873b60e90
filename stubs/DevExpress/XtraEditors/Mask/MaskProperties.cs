// Stands in for DevExpress.XtraEditors.Mask.MaskProperties.
namespace DevExpress.XtraEditors.Mask
{
    public partial class MaskProperties
    {
        public string EditMask { get; set; }
    }
}
