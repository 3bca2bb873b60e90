// Stands in for DevExpress.XtraBars.Ribbon.RibbonPage: one ribbon tab holding page groups.
namespace DevExpress.XtraBars.Ribbon
{
    public partial class RibbonPage
    {
        public RibbonPage()
        {
            Groups = new RibbonPageGroupCollection(this);
        }

        public RibbonPage(string text)
            : this()
        {
            Text = text;
        }

        public string Text { get; set; }
        public string Name { get; set; }
        public RibbonPageGroupCollection Groups { get; private set; }
        public RibbonControl Ribbon { get; internal set; }
    }
}
