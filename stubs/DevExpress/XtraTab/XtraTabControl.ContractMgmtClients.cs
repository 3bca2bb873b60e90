// Stands in for DevExpress.XtraTab.XtraTabControl: the page header options (headers are drawn by TabControl) and designer initialization.
using System.ComponentModel;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public partial class XtraTabControl : ISupportInitialize
    {
        public PageAppearance AppearancePage { get; } = new PageAppearance();
        public DefaultBoolean HeaderAutoFill { get; set; }
        public DefaultBoolean ShowHeaderFocus { get; set; }
        public DefaultBoolean ShowTabHeader { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
