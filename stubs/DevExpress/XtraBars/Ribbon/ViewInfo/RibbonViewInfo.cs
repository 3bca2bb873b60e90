// Stands in for DevExpress.XtraBars.Ribbon.ViewInfo.RibbonViewInfo: the ribbon's bounds and its page panel's view info.
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public partial class RibbonViewInfo
    {
        private RibbonPanelViewInfo _panel;

        public RibbonViewInfo(RibbonControl ribbon)
        {
            Ribbon = ribbon;
        }

        public RibbonControl Ribbon { get; private set; }
        public Rectangle Bounds { get; private set; }

        public RibbonPanelViewInfo Panel
        {
            get { return _panel ?? (_panel = CreatePanelInfo()); }
        }

        protected virtual RibbonPanelViewInfo CreatePanelInfo()
        {
            return new RibbonPanelViewInfo(this);
        }

        public virtual void CalcViewInfo(Rectangle bounds)
        {
            Bounds = bounds;
            // Lays out only the page panel; DevExpress also computes the caption and page header
            // areas.
            Panel.CalcViewInfo(Rectangle.FromLTRB(bounds.Left, bounds.Top + Ribbon.PageHeaderHeight, bounds.Right, bounds.Bottom));
        }
    }
}
