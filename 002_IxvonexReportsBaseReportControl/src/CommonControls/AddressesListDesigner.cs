/*
 * At design time, lets child controls be placed inside a ManageAddressesList's WorkingArea by
 * enabling design mode on it.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace Ixvonex.Reports.BaseReportControl.CommonControls
{
	public class AddressesListDesigner : ParentControlDesigner
	{
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			if (Control is ManageAddressesList)
			{
				EnableDesignMode(((ManageAddressesList)Control).WorkingArea, "WorkingArea");
			}
		}
	}
}
