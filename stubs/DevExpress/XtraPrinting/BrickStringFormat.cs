// Stands in for DevExpress.XtraPrinting.BrickStringFormat: alignment of a text brick.
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public partial class BrickStringFormat
    {
        public BrickStringFormat(StringAlignment alignment) { Alignment = alignment; }
        public StringAlignment Alignment { get; private set; }
    }
}
