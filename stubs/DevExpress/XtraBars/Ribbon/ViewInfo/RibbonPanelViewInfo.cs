// Stands in for DevExpress.XtraBars.Ribbon.ViewInfo.RibbonPanelViewInfo: the group view infos of the selected page, laid out by a layout calculator.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public partial class RibbonPanelViewInfo
    {
        public RibbonPanelViewInfo(RibbonViewInfo viewInfo)
        {
            ViewInfo = viewInfo;
            Groups = new List<RibbonPageGroupViewInfo>();
            DefaultIndentBetweenGroups = 4;
        }

        public RibbonViewInfo ViewInfo { get; private set; }
        public List<RibbonPageGroupViewInfo> Groups { get; private set; }
        public Rectangle Bounds { get; private set; }
        public Rectangle ContentBounds { get; private set; }
        public int PanelScrollOffset { get; set; }
        public int DefaultIndentBetweenGroups { get; set; }

        protected virtual RibbonPageGroupViewInfo CreateGroupViewInfo(RibbonPageGroup group)
        {
            return new RibbonPageGroupViewInfo(ViewInfo, group);
        }

        protected virtual RibbonPanelLayoutCalculator CreatePanelLayoutCalculator()
        {
            return new RibbonPanelComplexLayoutCalculator(this);
        }

        public virtual void CalcViewInfo(Rectangle bounds)
        {
            Bounds = bounds;
            // A fixed 2-pixel inset on each side, whereas DevExpress takes the panel's content
            // padding from the skin.
            ContentBounds = Rectangle.Inflate(bounds, -2, -2);
            Groups.Clear();
            RibbonPage page = ViewInfo.Ribbon.SelectedPage;
            if (page == null)
            {
                return;
            }
            foreach (RibbonPageGroup group in page.Groups)
            {
                RibbonPageGroupViewInfo groupInfo = CreateGroupViewInfo(group);
                groupInfo.PrecalculatedWidth = group.CalcBestWidth();
                Groups.Add(groupInfo);
            }
            CreatePanelLayoutCalculator().UpdatePanelLayout();
        }
    }
}
