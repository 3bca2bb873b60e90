// Stands in for DevExpress.XtraBars.ItemClickEventArgs.
using System;

namespace DevExpress.XtraBars
{
    public partial class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        /// <summary>
        /// Lacks DevExpress's Link property.
        /// </summary>
        public BarItem Item { get; private set; }
    }
}
