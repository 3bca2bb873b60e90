// Stands in for DevExpress.XtraBars.Ribbon.RibbonPageGroupItemLinkCollection: the items a page group shows.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon
{
    public partial class RibbonPageGroupItemLinkCollection : Collection<BarItem>
    {
        private readonly RibbonPageGroup _group;

        internal RibbonPageGroupItemLinkCollection(RibbonPageGroup group)
        {
            _group = group;
        }

        /// <summary>
        /// Holds BarItem objects, not BarItemLink objects as DevExpress does.
        /// </summary>
        protected override void InsertItem(int index, BarItem item)
        {
            base.InsertItem(index, item);
            _group.ToolStrip.Items.Insert(index, item.CreateLink());
            _group.Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _group.ToolStrip.Items.RemoveAt(index);
            _group.Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _group.ToolStrip.Items.Clear();
            _group.Changed();
        }
    }
}
