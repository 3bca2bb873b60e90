using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.Forms;

namespace SyraRix.Reports.ContractMgmtClients
{
	/// <summary> 
	/// Defines filter form types.
	/// </summary>
	public enum FilterFormType
	{
		/// <summary>
		/// Filter form is opened from clipboard
		/// </summary>
		Clipboard,

		/// <summary>
		/// Filter form is opened for research
		/// </summary>
		ThomasResearch,

		/// <summary>
		/// Filter form is opened for region resolvation
		/// </summary>
		Region
	}
}
