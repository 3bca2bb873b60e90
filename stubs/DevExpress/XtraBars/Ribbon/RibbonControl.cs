// Stands in for DevExpress.XtraBars.Ribbon.RibbonControl: page tabs on a ToolStrip, and below them the selected page's groups placed where the view info lays them out.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace DevExpress.XtraBars.Ribbon
{
    public partial class RibbonControl : Control
    {
        /// <summary>
        /// Tabs are ToolStripButtons on this strip and each group is a child control, whereas
        /// DevExpress's RibbonControl paints its tabs and groups itself.
        /// </summary>
        private readonly ToolStrip _pageHeader = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        private RibbonViewInfo _viewInfo;
        private RibbonPage _selectedPage;

        public RibbonControl()
        {
            Pages = new RibbonPageCollection(this);
            Controls.Add(_pageHeader);
            Dock = DockStyle.Top;
            Height = 110;
        }

        public RibbonPageCollection Pages { get; private set; }
        public List<BarItem> Items { get; } = new List<BarItem>();

        public RibbonViewInfo ViewInfo
        {
            get { return _viewInfo ?? (_viewInfo = CreateViewInfo()); }
        }

        public RibbonPage SelectedPage
        {
            get { return _selectedPage ?? (Pages.Count > 0 ? Pages[0] : null); }
            set { _selectedPage = value; LayoutChanged(); }
        }

        internal int PageHeaderHeight
        {
            get { return _pageHeader.Height; }
        }

        protected virtual RibbonViewInfo CreateViewInfo()
        {
            return new RibbonViewInfo(this);
        }

        /// <summary>Rebuilds the page tabs and the shown groups after pages, groups or items changed.</summary>
        public void LayoutChanged()
        {
            _pageHeader.Items.Clear();
            foreach (RibbonPage page in Pages)
            {
                RibbonPage current = page;
                var tab = new ToolStripButton(page.Text) { Checked = page == SelectedPage };
                tab.Click += (sender, e) => SelectedPage = current;
                _pageHeader.Items.Add(tab);
            }
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                if (Controls[i] != _pageHeader)
                {
                    Controls.RemoveAt(i);
                }
            }
            if (SelectedPage != null)
            {
                foreach (RibbonPageGroup group in SelectedPage.Groups)
                {
                    Controls.Add(group.Control);
                }
            }
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            ViewInfo.CalcViewInfo(ClientRectangle);
            int height = 110;
            foreach (RibbonPageGroupViewInfo groupInfo in ViewInfo.Panel.Groups)
            {
                groupInfo.PageGroup.ApplyViewInfo(groupInfo.Bounds, groupInfo.CaptionHeight);
                height = System.Math.Max(height, PageHeaderHeight + groupInfo.PageGroup.CalcBestHeight(groupInfo.Bounds.Width - 2, groupInfo.CaptionHeight));
            }
            // The ribbon grows to show every row of its groups' items.
            if (Height != height)
            {
                Height = height;
            }
        }
    }
}
