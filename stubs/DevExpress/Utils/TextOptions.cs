// Stands in for DevExpress.Utils.TextOptions: text alignment of an appearance.
using System.Drawing;

namespace DevExpress.Utils
{
    public partial class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }

        public StringFormat GetStringFormat()
        {
            var format = new StringFormat();
            format.Alignment = HAlignment == HorzAlignment.Far ? StringAlignment.Far : HAlignment == HorzAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
            format.LineAlignment = VAlignment == VertAlignment.Bottom ? StringAlignment.Far : VAlignment == VertAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
            return format;
        }
    }
}
