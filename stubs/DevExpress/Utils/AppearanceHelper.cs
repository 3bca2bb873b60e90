// Stands in for DevExpress.Utils.AppearanceHelper: combines appearances, the first set value winning.
using System.Drawing;

namespace DevExpress.Utils
{
    public static partial class AppearanceHelper
    {
        public static void Combine(AppearanceObject destination, AppearanceObject[] appearances)
        {
            for (int i = appearances.Length - 1; i >= 0; i--)
            {
                var a = appearances[i];
                if (a == null) continue;
                // Colours are taken whenever they are non-empty, regardless of the Use options
                // that DevExpress appearances carry.
                if (a.BackColor != Color.Empty) { destination.BackColor = a.BackColor; destination.BackColor2 = a.BackColor2; }
                if (a.ForeColor != Color.Empty) destination.ForeColor = a.ForeColor;
                if (a.BorderColor != Color.Empty) destination.BorderColor = a.BorderColor;
                if (a.Options.UseFont) destination.Font = a.Font;
                if (a.Options.UseTextOptions || a.TextOptions.HAlignment != HorzAlignment.Default) destination.TextOptions.HAlignment = a.TextOptions.HAlignment;
            }
        }
    }
}
