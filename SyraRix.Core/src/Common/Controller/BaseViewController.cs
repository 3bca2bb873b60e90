using SyraRix.Core.Common.View;

namespace SyraRix.Core.Common.Controller
{
	/// <summary>
	/// Base of the controllers: keeps the view it was given (or creates it through CreateView) and
	/// declares the load/save/validate steps.
	/// </summary>
	public abstract class BaseViewController
	{
		#region PrivateMembers 

		private IView _view;

		#endregion

		#region Construct/Destruct 

		protected BaseViewController(IView view)
		{
			_view = view;
		}

		#endregion

		#region Public methods 

		/// <summary>
		/// The view given to the constructor; CreateView makes one when none was given.
		/// </summary>
		public IView GetView()
		{
			if (_view == null)
			{
				_view = CreateView();
			}
			return _view;
		}

		public virtual bool Validate()
		{
			return true;
		}

		public abstract void LoadData(bool reload = false);

		public virtual void SaveData()
		{
		}

		#endregion

		#region Protected methods 

		protected abstract IView CreateView();

		#endregion
	}
}
