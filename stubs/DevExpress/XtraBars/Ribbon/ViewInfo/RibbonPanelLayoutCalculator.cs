// Stands in for DevExpress.XtraBars.Ribbon.ViewInfo.RibbonPanelLayoutCalculator: places a panel's groups.
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public abstract partial class RibbonPanelLayoutCalculator
    {
        protected RibbonPanelLayoutCalculator(RibbonPanelViewInfo panelInfo)
        {
            PanelInfo = panelInfo;
        }

        public RibbonPanelViewInfo PanelInfo { get; private set; }

        public Rectangle ContentBounds
        {
            get { return PanelInfo.ContentBounds; }
        }

        public abstract void UpdatePanelLayout();
    }
}
