using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace ModularWinApp.VisualComponents
{
	/// <summary>
	/// Ribbon of the host window: lays its groups out through the Allerel view infos.
	/// </summary>
	public class AllerelRibbonControl : RibbonControl
	{
		public AllerelRibbonControl()
		{
			ShowGroupCaption = true;
		}

		/// <summary>
		/// Gets or sets whether page groups show their captions.
		/// </summary>
		public bool ShowGroupCaption { get; set; }

		protected override RibbonViewInfo CreateViewInfo()
		{
			return new AllerelRibbonViewInfo(this);
		}
	}
}
