// Stands in for DevExpress.XtraBars.Ribbon.ViewInfo.RibbonPageGroupViewInfo: one group's bounds and caption height.
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public partial class RibbonPageGroupViewInfo
    {
        public RibbonPageGroupViewInfo(RibbonViewInfo viewInfo, RibbonPageGroup group)
        {
            ViewInfo = viewInfo;
            PageGroup = group;
        }

        public RibbonViewInfo ViewInfo { get; private set; }
        public RibbonPageGroup PageGroup { get; private set; }
        public int PrecalculatedWidth { get; set; }
        public Rectangle Bounds { get; private set; }
        public int CaptionHeight { get; private set; }

        protected RibbonControl Ribbon
        {
            get { return ViewInfo.Ribbon; }
        }

        protected virtual int CalcCaptionHeightTabletOfficeEx()
        {
            return PageGroup.CaptionFontHeight + 4;
        }

        public virtual void CalcViewInfo(Rectangle bounds)
        {
            // Records only bounds and caption height; DevExpress also lays out the group's item
            // links here.
            Bounds = bounds;
            CaptionHeight = CalcCaptionHeightTabletOfficeEx();
        }
    }
}
