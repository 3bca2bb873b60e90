namespace KeyChecker
{
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;

	/// <summary>
	/// Coclass interface of the checker: the type that clients create.
	/// </summary>
	[ComImport, Guid("E4F860C1-CCD4-4EB3-8FA7-469721B5C3B3"), CoClass(typeof(CCheckerClass))]
	public interface CChecker : IChecker
	{
	}

	/// <summary>
	/// Source (event) interface of the checker.
	/// </summary>
	[ComImport, TypeLibType(0x1000), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("7A9FEDA5-A9C6-4250-BFF1-210848839C1C")]
	public interface _ICheckerEvents
	{
	}

	/// <summary>
	/// Event interface that the checker class exposes for its source interface.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICheckerEvents), typeof(_ICheckerEvents_EventProvider))]
	public interface _ICheckerEvents_Event
	{
	}

	internal sealed partial class _ICheckerEvents_EventProvider
	{
		/// <summary>
		/// Unadvises every sink helper and releases the connection point.
		/// </summary>
		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_ICheckerEvents_SinkHelper helper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(helper.m_dwCookie);
				m_aEventSinkHelpers.Clear();
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
