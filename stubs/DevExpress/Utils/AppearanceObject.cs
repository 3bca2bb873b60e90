// Stands in for DevExpress.Utils.AppearanceObject: colours, font and text options of a grid element.
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    public partial class AppearanceObject
    {
        private Font font;
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public LinearGradientMode GradientMode { get; set; }
        public Font Font { get { return font ?? System.Windows.Forms.Control.DefaultFont; } set { font = value; Options.UseFont = value != null; } }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        public void Assign(AppearanceObject source)
        {
            if (source == null) return;
            BackColor = source.BackColor; BackColor2 = source.BackColor2; ForeColor = source.ForeColor;
            BorderColor = source.BorderColor; GradientMode = source.GradientMode; font = source.font;
            Options.Assign(source.Options);
            TextOptions.HAlignment = source.TextOptions.HAlignment; TextOptions.VAlignment = source.TextOptions.VAlignment;
        }

        public Font GetFont() { return Font; }
        public Color GetForeColor() { return ForeColor.IsEmpty ? Color.Black : ForeColor; }
        /// <summary>
        /// The cache argument is ignored and each call makes a new SolidBrush, whereas DevExpress
        /// hands out a brush held by the cache.
        /// </summary>
        public Brush GetForeBrush(GraphicsCache cache) { return new SolidBrush(GetForeColor()); }
        public StringFormat GetStringFormat() { return TextOptions.GetStringFormat(); }
    }
}
