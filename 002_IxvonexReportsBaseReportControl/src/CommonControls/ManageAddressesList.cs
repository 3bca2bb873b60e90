using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Ixvonex.Reports.BaseReportControl.CommonControls
{
	/// <summary>
	/// A control whose WorkingArea panel holds the controls placed on it at design time.
	/// </summary>
	[Designer(typeof(AddressesListDesigner))]
	public class ManageAddressesList : XtraUserControl
	{
		private readonly Panel workingArea;

		public ManageAddressesList()
		{
			workingArea = new Panel { Dock = DockStyle.Fill, Name = "WorkingArea" };
			Controls.Add(workingArea);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Panel WorkingArea
		{
			get { return workingArea; }
		}
	}
}
