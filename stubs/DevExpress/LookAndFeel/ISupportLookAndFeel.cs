// Stands in for DevExpress.LookAndFeel.ISupportLookAndFeel: a control with skin settings.
namespace DevExpress.LookAndFeel
{
    public partial interface ISupportLookAndFeel
    {
        UserLookAndFeel LookAndFeel { get; }
    }
}
