/*
 * Ribbon view info whose panels are laid out by AllerelRibbonPanelViewInfo rather than the stock
 * panel view info.
 */
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace ModularWinApp.VisualComponents
{
	/// <summary>
	/// Creates the panel viewInfo.
	/// </summary>
	public class AllerelRibbonViewInfo : RibbonViewInfo
	{
		public AllerelRibbonViewInfo(RibbonControl ribbon)
			: base(ribbon)
		{
		}

		protected override RibbonPanelViewInfo CreatePanelInfo()
		{
			return new AllerelRibbonPanelViewInfo(this);
		}
	}
}
