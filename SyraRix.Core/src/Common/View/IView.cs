namespace SyraRix.Core.Common.View
{
	/// <summary>
	/// A view (user control) that a controller drives.
	/// </summary>
	public interface IView
	{
	}
}
