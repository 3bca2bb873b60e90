/*
 * Fills the products plan grid for the filter's date, country and M3: it loads the column layout
 * into the view, binds the product plan rows, and then runs the shared plan-controller load.
 */
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	public class ProductsPlanController : BasePlanController, IProductsPlanController
	{
		#region PrivateMembers 

		private readonly IProductsPlanView _productsPlanView;

		#endregion

		#region Construct/Destruct 

		public ProductsPlanController(IProductsPlanView view)
			: base(view)
		{
			// Reads the view back from the base class and casts it to the products plan interface,
			// so LoadData can call ConstructView and AssignDataSource.
			_productsPlanView = ((IProductsPlanView)GetView());
		}

		#endregion

		#region Public methods 

		protected override SyraRix.Core.Common.View.IView CreateView()
		{
			return _productsPlanView ?? new ProductsPlanView();
		}

		public override void LoadData(bool reload = false)
		{
			// Columns are set up before rows are bound, and both use the same three filter values.
			_productsPlanView.ConstructView(DataProvider.GetProductsColumnList(_filterController.Date, _filterController.CurrentCountry.Id, _filterController.CurrentM3.Id));
			_productsPlanView.AssignDataSource(DataProvider.GetProductPlans(_filterController.Date, _filterController.CurrentCountry.Id, _filterController.CurrentM3.Id));
			base.LoadData(reload);
		}
				

		#endregion
	}
}
