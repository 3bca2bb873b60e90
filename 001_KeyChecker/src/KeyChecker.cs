/*
 * Declares the COM interop surface of a checker component, whose Encrypt and Decrypt calls pass a
 * string buffer by reference as a BSTR together with an explicit length, along with the plumbing
 * for its event interface. The event provider is built from an object that must implement
 * IConnectionPointContainer. Init then asks that container for the event interface's connection
 * point and starts an empty list of sink helpers, so Init must run before either of them is used.
 */
namespace KeyChecker
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Collections;

	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _ICheckerEvents_SinkHelper : _ICheckerEvents
	{
		/// <summary>
		/// Cookie for this sink's connection; the constructor starts it at zero.
		/// </summary>
		public int m_dwCookie;

		internal _ICheckerEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
		}
	}

	internal sealed partial class _ICheckerEvents_EventProvider : _ICheckerEvents_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;
		
		private void Init()
		{
			IConnectionPoint tmp;
			Guid IID__ICheckerEvents = new Guid(new byte[]{
				0xA5, 0xED, 0x9F, 0x7A, 
				0xC6, 0xA9, 
				0x50, 0x42, 
				0xBF, 0xF1, 
				0x21, 0x08, 0x48, 0x83, 0x9C, 0x1C});

            // The container's lookup for this event IID fills tmp with the matching connection
            // point.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref IID__ICheckerEvents, out tmp);

			m_ConnectionPoint = (IConnectionPoint)tmp;
			m_aEventSinkHelpers = new ArrayList();
		}

		public _ICheckerEvents_EventProvider(Object container)
		{
			// The cast throws InvalidCastException if container does not implement
			// IConnectionPointContainer.
			this.m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
	}

	[ComImport, TypeLibType(2), ComSourceInterfaces("KeyChecker._ICheckerEvents\0\0"), ClassInterface((short) 0), Guid("594944E5-79E4-4A0C-AFD1-90B85E0C9720")]
	public class CCheckerClass : IChecker, CChecker, _ICheckerEvents_Event
	{
		/// <summary>
		/// Both methods go through the COM runtime by DispId, and the buffer is marshalled in and
		/// out, so the caller's string variable can be replaced.
		/// </summary>
		[DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void Encrypt([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p_Buffer, [In] uint uLen);
		[DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int Decrypt([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p_Buffer, [In] uint uLen);
	}

	/// <summary>
	/// Declares the same two members with the same DispIds that CCheckerClass implements.
	/// </summary>
	[ComImport, TypeLibType(0x1040), Guid("E4F860C1-CCD4-4EB3-8FA7-469721B5C3B3")]
	public interface IChecker
	{
		[DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Encrypt([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p_Buffer, [In] uint uLen);
		[DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int Decrypt([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p_Buffer, [In] uint uLen);
	}
}
