using System.Collections.Generic;
using System.Linq;
using SyraRix.Context;
using SyraRix.Core.Common.Controller;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	/// <summary>
	/// Common part of the plan grid controllers: the filter, the values edited since the last save
	/// and the import of a plan file.
	/// </summary>
	public abstract class BasePlanController : BaseViewController, IBasePlanController
	{
		#region PrivateMembers 

		protected readonly FilterController _filterController;
		private readonly IBasePlanView _planView;
		private readonly List<PlanItemModel> _editedItems = new List<PlanItemModel>();

		#endregion

		#region Construct/Destruct 

		protected BasePlanController(IBasePlanView view)
			: base(view)
		{
			_planView = (IBasePlanView)GetView();
			_filterController = new FilterController(_planView.FilterView);
			_filterController.FilterChanged += (sender, e) => LoadData(true);
			_planView.Controller = this;
		}

		#endregion

		#region Properties 

		public FilterController FilterController
		{
			get { return _filterController; }
		}

		public List<PlanItemModel> EditedItems
		{
			get { return _editedItems; }
		}

		#endregion

		#region Public methods 

		/// <summary>
		/// Runs after the view got its columns and rows: drops unsaved edits and lets the user edit
		/// only with a planning role.
		/// </summary>
		public override void LoadData(bool reload = false)
		{
			_editedItems.Clear();
			_planView.ReadOnly = !UserContext.CanEditPlans;
		}

		/// <summary>
		/// A later edit of the same cell replaces the earlier one.
		/// </summary>
		public void EditPlan(int employeeId, int columnId, decimal? value)
		{
			_editedItems.RemoveAll(item => item.EmployeeId == employeeId && item.ColumnId == columnId);
			_editedItems.Add(new PlanItemModel { EmployeeId = employeeId, ColumnId = columnId, Value = value });
		}

		/// <summary>
		/// Writes the edits one by one; an edit the database refuses stops the save and stays in the
		/// list with the ones after it.
		/// </summary>
		public override void SaveData()
		{
			while (_editedItems.Count > 0)
			{
				DataProvider.UpdatePlan(_editedItems[0]);
				_editedItems.RemoveAt(0);
			}
		}

		/// <summary>
		/// Loads the rows into the check table, saves the rows that pass the check and reloads;
		/// the invalid rows are returned.
		/// </summary>
		public List<InvalidPlanModel> ImportPlans(Dictionary<int, ImportedPlanModel> plans)
		{
			DataProvider.InitTempTables();
			if (this is INetworksPlanController)
			{
				DataProvider.SendNetworksPlansToDB(plans);
			}
			else if (this is IProductsPlanController)
			{
				DataProvider.SendProductPlansToDB(plans);
			}
			else
			{
				DataProvider.SendGeneralPlansToDB(plans);
			}
			var invalidPlans = DataProvider.GetIncorrectPlans();
			DataProvider.SaveLoadedPlans();
			LoadData(true);
			return invalidPlans;
		}

		#endregion
	}
}
