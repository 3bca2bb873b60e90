/*
 * Fills the networks plan grid for the filter's date, country and M3: it loads the column layout
 * into the view, binds the network plan rows, and then runs the shared plan-controller load.
 */
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	public class NetworksPlanController : BasePlanController, INetworksPlanController
	{
		#region PrivateMembers 

		private readonly INetworksPlanView _networksPlanView;

		#endregion

		#region Construct/Destruct 

		public NetworksPlanController(INetworksPlanView view)
			: base(view)
		{
			// Reads the view back from the base class and casts it to the networks plan interface,
			// so LoadData can call ConstructView and AssignDataSource.
			_networksPlanView = ((INetworksPlanView)GetView());
		}

		#endregion

		#region Public methods 

		protected override SyraRix.Core.Common.View.IView CreateView()
		{
			return _networksPlanView ?? new NetworksPlanView();
		}

		public override void LoadData(bool reload = false)
		{
			// Columns are set up before rows are bound, and both use the same three filter values.
			_networksPlanView.ConstructView(DataProvider.GetNetworkColumnList(_filterController.Date, _filterController.CurrentCountry.Id, _filterController.CurrentM3.Id));
			_networksPlanView.AssignDataSource(DataProvider.GetNetworksPlans(_filterController.Date, _filterController.CurrentCountry.Id, _filterController.CurrentM3.Id));
			base.LoadData(reload);
		}
		#endregion
	}
}
