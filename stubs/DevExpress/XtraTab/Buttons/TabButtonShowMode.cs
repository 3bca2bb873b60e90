// Stands in for DevExpress.XtraTab.Buttons.TabButtonShowMode.
namespace DevExpress.XtraTab.Buttons
{
    public enum TabButtonShowMode { Default, Always, Never, WhenNeeded }
}
