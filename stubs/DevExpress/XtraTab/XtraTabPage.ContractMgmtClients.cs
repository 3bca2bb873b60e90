// Stands in for DevExpress.XtraTab.XtraTabPage.PageEnabled: a disabled page keeps its header and disables its content.
namespace DevExpress.XtraTab
{
    public partial class XtraTabPage
    {
        public bool PageEnabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }
    }
}
