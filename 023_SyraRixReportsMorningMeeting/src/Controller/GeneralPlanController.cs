/*
 * Fills the general plan grid for the filter's date, country and M3: it loads the column layout
 * into the view, binds the plan rows, and then runs the shared plan-controller load.
 */
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	public class GeneralPlanController : BasePlanController, IGeneralPlanController
	{
		#region PrivateMembers 

		private readonly IGeneralPlanView _generalPlanView;

		#endregion

		#region Construct/Destruct 

		public GeneralPlanController(IGeneralPlanView view)
			: base(view)
		{
			// Reads the view back from the base class and casts it to the general plan interface,
			// so LoadData can call ConstructView and AssignDataSource.
			_generalPlanView = ((IGeneralPlanView)GetView());
		}

		#endregion

		#region Public methods 

		protected override SyraRix.Core.Common.View.IView CreateView()
		{
			return _generalPlanView ?? new GeneralPlanView();
		}

		public override void LoadData(bool reload = false)
		{
			// Columns are set up before rows are bound, and both use the same three filter values.
			_generalPlanView.ConstructView(DataProvider.GetGeneralColumnList(_filterController.Date, _filterController.CurrentCountry.Id, _filterController.CurrentM3.Id));
			_generalPlanView.AssignDataSource(DataProvider.GetGeneralPlans(_filterController.Date, _filterController.CurrentCountry.Id, _filterController.CurrentM3.Id));
			base.LoadData(reload);
		}

		#endregion

	}
}
