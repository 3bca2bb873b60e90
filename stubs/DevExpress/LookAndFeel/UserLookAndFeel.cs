// Stands in for DevExpress.LookAndFeel.UserLookAndFeel: a control's skin settings, copied from another's.
namespace DevExpress.LookAndFeel
{
    public partial class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public string SkinName { get; set; }

        public void Assign(UserLookAndFeel source) { SkinName = source.SkinName; }
    }
}
