using System;
using System.Collections.Generic;
using SyraRix.Context;
using SyraRix.Core.Common.Controller;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	/// <summary>
	/// Common part of the product set and SKU list controllers: the filter, the product tree, the
	/// current item and the counters that give new items their temporary negative ids.
	/// </summary>
	public abstract class BaseSKUConfigController : BaseViewController, ISKUConfigController
	{
		#region PrivateMembers 

		private readonly ISKUConfigView _configView;
		private int _currentIndex = -1;
		protected int SKUGroupIdCounter = -1;
		protected int SetIdCounter = -1;

		#endregion

		#region Construct/Destruct 

		protected BaseSKUConfigController(ISKUConfigView view)
			: base(view)
		{
			_configView = (ISKUConfigView)GetView();
			FilterView = _configView.FilterView;
			FilterController = new FilterController(FilterView);
			FilterController.FilterChanged += (sender, e) => LoadData(true);
			_configView.Controller = this;
		}

		#endregion

		#region Properties 

		public FilterController FilterController { get; private set; }

		public IFilterView FilterView { get; private set; }

		public List<ProductTreeModel> Products { get; protected set; }

		public int CurrentIndex
		{
			get { return _currentIndex; }
			set { SetCurrentIndex(value); }
		}

		#endregion

		#region Public methods 

		/// <summary>
		/// Settings may be edited only with the administrator role. The first load shows the lists;
		/// a reload has refreshed the view already.
		/// </summary>
		public override void LoadData(bool reload = false)
		{
			_configView.ReadOnly = !UserContext.CanEditSettings;
			if (!reload)
			{
				_configView.RefreshData();
			}
		}

		public override void SaveData()
		{
			_configView.RefreshData();
		}

		public virtual void AddSkuGroup()
		{
		}

		public abstract int DeleteSkuGroup();
		public abstract void SwapItems(int index1, int index2, bool isUp = false);
		public abstract List<int> GetCurrentIdList();
		public abstract string GetSelectedIdList();
		public abstract void SetSelectedIdList(string strIdList);
		public abstract bool IsCurrentSkuGroup();
		public abstract void CopySku(DateTime dateTo, List<string> staffIds);

		#endregion

		#region Protected methods 

		protected virtual void SetCurrentIndex(int value)
		{
			_currentIndex = value;
		}

		#endregion
	}
}
