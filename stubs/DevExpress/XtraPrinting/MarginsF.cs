// Stands in for DevExpress.XtraPrinting.Native.MarginsF: page margins.
namespace DevExpress.XtraPrinting
{
    public partial class MarginsF
    {
        public float Left { get; set; }
        public float Right { get; set; }
        public float Top { get; set; }
        public float Bottom { get; set; }
    }
}
