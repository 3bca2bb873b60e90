using DevExpress.XtraEditors;

namespace Ixvonex.Reports.BaseReportControl.Forms
{
	/// <summary>
	/// Form filtering the outlets to add (from the clipboard, a research or a region); part 012 names
	/// its namespace and the kinds of it (FilterFormType).
	/// </summary>
	public partial class FilterForm : XtraForm
	{
	}
}
