using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace ModularWinApp.VisualComponents
{
	public class AllerelRibbonPageGroupViewInfo : RibbonPageGroupViewInfo
	{
		/// <summary>
		/// Gets ribbon control.
		/// </summary>
		protected AllerelRibbonControl Ribbon
		{
			get { return base.Ribbon as AllerelRibbonControl; }
		}

		public AllerelRibbonPageGroupViewInfo(RibbonViewInfo viewInfo, RibbonPageGroup group)
			: base(viewInfo, group)
		{
		}
		
		/// <summary>
		/// Calculates caption height.
		/// </summary>
        /// <returns>Caption height.</returns>
		protected override int CalcCaptionHeightTabletOfficeEx()
		{
			// Requires the ribbon to be a AllerelRibbonControl, since Ribbon is null for any other
			// type.
			if (!Ribbon.ShowGroupCaption)
			{
				return 0;
			}

			return base.CalcCaptionHeightTabletOfficeEx();
		}

		public override void CalcViewInfo(Rectangle bounds)
		{
			if (Equals(PageGroup.Tag, "AlignRight"))
			{
				// Moves the group flush to the panel's right edge. For example, a panel right of
				// 800 and a group right of 700 give delta 100.
				var delta = ViewInfo.Bounds.Right - bounds.Right;
				// Gaps of 5 pixels or less are left alone, and a negative delta never moves the
				// group left.
				if (delta > 5)
				{
					bounds.Offset(delta, 0);
				}
			}

			base.CalcViewInfo(bounds);
		}
	}
}
