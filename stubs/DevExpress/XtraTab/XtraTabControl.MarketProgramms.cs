// Stands in for DevExpress.XtraTab.XtraTabControl's SelectedPageChanged (raised with the page selected before) and ClosePageButtonShowMode.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public partial class XtraTabControl
    {
        private XtraTabPage selectedPageBefore;

        /// <summary>
        /// Only stored; no close buttons are shown, unlike DevExpress.
        /// </summary>
        public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }

        public event TabPageChangedEventHandler SelectedPageChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var page = SelectedTabPage;
            if (page == selectedPageBefore) return;
            var prev = selectedPageBefore;
            selectedPageBefore = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, page));
        }
    }
}
