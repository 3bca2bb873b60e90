// Stands in for the brick style table of DevExpress.XtraGrid.Views.Printing print infos: one style per named element.
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid.Views.Printing
{
    public partial class BrickStyleCollection
    {
        private readonly Dictionary<string, BrickStyle> styles = new Dictionary<string, BrickStyle>();

        public BrickStyle this[string name]
        {
            get
            {
                BrickStyle style;
                if (!styles.TryGetValue(name, out style)) styles[name] = style = new BrickStyle();
                return style;
            }
        }

        public BrickStyle Create(AppearanceObject appearance, BorderSide sides, System.Drawing.Color borderColor, int borderWidth)
        {
            return new BrickStyle { Font = appearance.Font, ForeColor = appearance.GetForeColor(), BackColor = appearance.BackColor, BorderColor = borderColor, Sides = sides, BorderWidth = borderWidth };
        }
    }
}
