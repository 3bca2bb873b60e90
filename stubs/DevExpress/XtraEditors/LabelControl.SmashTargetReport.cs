// Stands in for DevExpress.XtraEditors.LabelControl: its appearance's font is the label's font once shown.
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public partial class LabelControl
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        protected override void OnCreateControl()
        {
            if (Appearance.Options.UseFont) Font = Appearance.Font;
            base.OnCreateControl();
        }
    }
}
