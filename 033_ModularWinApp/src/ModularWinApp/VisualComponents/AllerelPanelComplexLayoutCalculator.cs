/*
 * Places the panel's page groups side by side from the content's left edge minus the scroll
 * offset, each at its precalculated width and full content height.
 */
using ModularWinApp.VisualComponents;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using System.Drawing;

namespace ModularWinApp.VisualComponents
{
	public class AllerelPanelComplexLayoutCalculator : RibbonPanelComplexLayoutCalculator
	{
		public AllerelPanelComplexLayoutCalculator(RibbonPanelViewInfo panelInfo)
			: base(panelInfo)
		{
		}

		public override void UpdatePanelLayout()
		{
			var left = ContentBounds.Left - PanelInfo.PanelScrollOffset;
			for (var i = 0; i < PanelInfo.Groups.Count; i++)
			{
				var group = PanelInfo.Groups[i].PageGroup;
				PanelInfo.Groups[i].CalcViewInfo(new Rectangle(left, ContentBounds.Top, PanelInfo.Groups[i].PrecalculatedWidth, ContentBounds.Height));
                // A group tagged "AlignRight" does not advance the left edge, so the next group
                // starts where it did.
                if (!Equals(group.Tag, "AlignRight"))
                {
                    left += PanelInfo.Groups[i].PrecalculatedWidth + PanelInfo.DefaultIndentBetweenGroups;
                }
			}
		}
	}
}
