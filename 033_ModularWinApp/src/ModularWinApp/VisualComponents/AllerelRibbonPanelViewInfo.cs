/*
 * Plugs the custom page-group view info and layout calculator into the ribbon panel through the
 * base class's factory overrides.
 */
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace ModularWinApp.VisualComponents
{
	/// <summary>
	/// Creates page group viewInfo.
	/// </summary>
	public class AllerelRibbonPanelViewInfo : RibbonPanelViewInfo
	{
		public AllerelRibbonPanelViewInfo(RibbonViewInfo viewInfo)
			: base(viewInfo)
		{
		}

		protected override RibbonPageGroupViewInfo CreateGroupViewInfo(RibbonPageGroup group)
		{
			return new AllerelRibbonPageGroupViewInfo(ViewInfo, group);
		}

		protected override RibbonPanelLayoutCalculator CreatePanelLayoutCalculator()
		{
			// Passes this panel so the calculator reads its groups, bounds and scroll offset.
			return new AllerelPanelComplexLayoutCalculator(this);
		}
	}
}
