// Stands in for DevExpress.XtraEditors.Controls.Localizer: the editors' captions, replaceable by a derived localizer.
namespace DevExpress.XtraEditors.Controls
{
    public partial class Localizer
    {
        private static Localizer active = new Localizer();

        public static Localizer Active
        {
            get { return active; }
            set { active = value ?? new Localizer(); }
        }

        public virtual string GetLocalizedString(StringId id)
        {
            switch (id)
            {
                case StringId.CaptionError: return "Error";
                case StringId.DateEditToday: return "Today";
                case StringId.DateEditClear: return "Clear";
                case StringId.None: return string.Empty;
            }
            // Any other id gives its own enum name in this stub, not the caption DevExpress
            // supplies.
            return id.ToString();
        }
    }
}
