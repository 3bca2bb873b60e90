// Stands in for DevExpress.XtraBars.Ribbon.RibbonPageCollection: the ribbon's pages; a change rebuilds the ribbon.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon
{
    public partial class RibbonPageCollection : Collection<RibbonPage>
    {
        private readonly RibbonControl _ribbon;

        internal RibbonPageCollection(RibbonControl ribbon)
        {
            _ribbon = ribbon;
        }

        protected override void InsertItem(int index, RibbonPage item)
        {
            base.InsertItem(index, item);
            item.Ribbon = _ribbon;
            _ribbon.LayoutChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _ribbon.LayoutChanged();
        }
    }
}
