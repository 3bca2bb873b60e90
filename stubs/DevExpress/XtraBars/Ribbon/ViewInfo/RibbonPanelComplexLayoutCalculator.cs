// Stands in for DevExpress.XtraBars.Ribbon.ViewInfo.RibbonPanelComplexLayoutCalculator: groups side by side, left to right, at their precalculated widths.
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public partial class RibbonPanelComplexLayoutCalculator : RibbonPanelLayoutCalculator
    {
        public RibbonPanelComplexLayoutCalculator(RibbonPanelViewInfo panelInfo)
            : base(panelInfo)
        {
        }

        /// <summary>
        /// Groups always keep their full width in this stub; DevExpress's ribbon reduces groups
        /// when space runs short.
        /// </summary>
        public override void UpdatePanelLayout()
        {
            int left = ContentBounds.Left - PanelInfo.PanelScrollOffset;
            foreach (RibbonPageGroupViewInfo groupInfo in PanelInfo.Groups)
            {
                groupInfo.CalcViewInfo(new Rectangle(left, ContentBounds.Top, groupInfo.PrecalculatedWidth, ContentBounds.Height));
                left += groupInfo.PrecalculatedWidth + PanelInfo.DefaultIndentBetweenGroups;
            }
        }
    }
}
