using System.Collections.Generic;
using SyraRix.Context;
using SyraRix.Core.Common.Controller;
using SyraRix.Core.Common.View;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	/// <summary>
	/// Common part of the settings screens: the filter, the toolbar (refresh, add and delete when
	/// the screen has them, save) and the items shown in the grid. Settings may be edited only with
	/// the administrator role.
	/// </summary>
	public abstract class BaseSettingsController<T> : BaseViewController, ISettingsController where T : class
	{
		#region PrivateMembers 

		protected readonly ISettingsView SettingsView;
		private List<T> _items = new List<T>();

		#endregion

		#region Construct/Destruct 

		protected BaseSettingsController(ISettingsView view, bool canAdd)
			: base(view)
		{
			SettingsView = (ISettingsView)GetView();
			FilterController = new FilterController(SettingsView.FilterView);
			FilterController.FilterChanged += (sender, e) => LoadData(true);
			SettingsView.AddButton("Обновить", () => LoadData(true));
			if (canAdd)
			{
				SettingsView.AddButton("Добавить", AddItem);
				SettingsView.AddButton("Удалить", DeleteItem);
			}
			SettingsView.AddButton("Сохранить", SaveData);
		}

		#endregion

		#region Properties 

		public FilterController FilterController { get; private set; }

		public List<T> Items
		{
			get { return _items; }
		}

		#endregion

		#region Public methods 

		/// <summary>
		/// Reads the items of the filter again, with the grid columns; unsaved edits are dropped.
		/// </summary>
		public override void LoadData(bool reload = false)
		{
			SettingsView.ReadOnly = !UserContext.CanEditSettings;
			SettingsView.ClearView();
			_items = Load();
			SettingsView.AssignDataSource(_items);
		}

		public void AddItem()
		{
			_items.Add(NewItem());
			SettingsView.AssignDataSource(_items);
		}

		/// <summary>
		/// Deletes the current item at once (from the database too when it was saved).
		/// </summary>
		public void DeleteItem()
		{
			var item = SettingsView.CurrentItem as T;
			if (item == null)
			{
				return;
			}
			Delete(item);
			_items.Remove(item);
			SettingsView.AssignDataSource(_items);
		}

		#endregion

		#region Protected methods 

		protected override IView CreateView()
		{
			return new SettingsView();
		}

		/// <summary>
		/// Adds the grid columns and returns the items of the filter.
		/// </summary>
		protected abstract List<T> Load();

		protected virtual T NewItem()
		{
			return null;
		}

		protected virtual void Delete(T item)
		{
		}

		#endregion
	}
}
