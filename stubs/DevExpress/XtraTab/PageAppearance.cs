// Stands in for DevExpress.XtraTab.PageAppearance: the appearance of the page headers.
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public partial class PageAppearance
    {
        public AppearanceObject Header { get; } = new AppearanceObject();
    }
}
