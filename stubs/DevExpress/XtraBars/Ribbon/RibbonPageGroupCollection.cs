// Stands in for DevExpress.XtraBars.Ribbon.RibbonPageGroupCollection: the groups of a page; a change re-lays the ribbon out.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon
{
    public partial class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        private readonly RibbonPage _page;

        internal RibbonPageGroupCollection(RibbonPage page)
        {
            _page = page;
        }

        protected override void InsertItem(int index, RibbonPageGroup item)
        {
            base.InsertItem(index, item);
            item.Page = _page;
            item.Changed();
        }

        protected override void RemoveItem(int index)
        {
            RibbonPageGroup item = this[index];
            base.RemoveItem(index);
            item.Changed();
            item.Page = null;
        }
    }
}
