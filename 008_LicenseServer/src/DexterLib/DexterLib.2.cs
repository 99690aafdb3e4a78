/*
 * Declares managed views of native COM media interfaces so the rest of the program can call them
 * through runtime-callable wrappers. Each interface is bound by its Guid: casting a COM object to
 * one of these types makes the runtime ask the object for that interface id. Each call then goes
 * through the native vtable slot that matches the method's position in the declaration. The types
 * refer to one another: IRenderEngine hands out IGraphBuilder and IPin, ISampleGrabber returns
 * IMediaSample, and IMediaFilter takes IReferenceClock, so an object got from one interface is
 * often cast to another. No state is kept here; it all lives in the native objects.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DexterLib
{

	/// <summary>
	/// Declared as IUnknown-only, so the first method sits right after the three IUnknown slots.
	/// Reordering or inserting a method shifts every later slot and calls the wrong native
	/// function. ComConversionLoss records that some parameters could only be expressed as raw
	/// pointers or single refs.
	/// </summary>
	[ComImport, Guid("AE9472BD-B0C3-11D2-8D24-00A0C9441E20"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComConversionLoss]
	internal interface IPropertySetter
	{
		/// <summary>
		/// The argument is passed as a plain IUnknown pointer, so any COM object can be handed in;
		/// the native side must query it for what it needs.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void LoadXML([In, MarshalAs(UnmanagedType.IUnknown)] object pxml);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void PrintXML(out byte pszXML, [In] int cbXML, out int pcbPrinted, [In] int indent);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void CloneProps([MarshalAs(UnmanagedType.Interface)] out PropertySetter ppSetter, [In] long rtStart, [In] long rtStop);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void AddProp([In, ComAliasName("DexterLib.DEXTER_PARAM")] DexterParam Param, [In, ComAliasName("DexterLib.DEXTER_VALUE")] ref DexterValue paValue);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetProps(out int pcParams, [Out, ComAliasName("DexterLib.DEXTER_PARAM")] IntPtr paParam, [Out, ComAliasName("DexterLib.DEXTER_VALUE")] IntPtr paValue);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void FreeProps([In] int cParams, [In, ComAliasName("DexterLib.DEXTER_PARAM")] ref DexterParam paParam, [In, ComAliasName("DexterLib.DEXTER_VALUE")] ref DexterValue paValue);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ClearProps();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SaveToBlob(out int pcSize, [Out] IntPtr ppb);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void LoadFromBlob([In] int cSize, [In] ref byte pb);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetProps([In, MarshalAs(UnmanagedType.IUnknown)] object pTarget, [In] long rtNow);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void PrintXMLW(out ushort pszXML, [In] int cchXML, out int pcchPrinted, [In] int indent);
	}

	/// <summary>
	/// Same vtable-order rule as above: methods must stay in native slot order. ComConversionLoss
	/// marks the pointer-typed parameters.
	/// </summary>
	[ComImport, Guid("56A8689A-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComConversionLoss]
	internal interface IMediaSample
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetPointer([Out] IntPtr ppBuffer);
		/// <summary>
		/// PreserveSig makes the int the native method's own return value, handed back unchanged.
		/// No exception is raised from it, unlike the void methods here, which throw on a failing
		/// HRESULT.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int GetSize();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetTime(out long pTimeStart, out long pTimeEnd);
		/// <summary>
		/// Times go by reference because the native signature takes pointers, so the caller must
		/// pass assignable variables.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetTime([In] ref long pTimeStart, [In] ref long pTimeEnd);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void IsSyncPoint();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetSyncPoint([In] int bIsSyncPoint);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void IsPreroll();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetPreroll([In] int bIsPreroll);
		/// <summary>
		/// As with GetSize, the int is returned as produced natively rather than being checked as
		/// an HRESULT.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int GetActualDataLength();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetActualDataLength([In] int __MIDL_0012);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetMediaType(IntPtr ppMediaType);
		/// <summary>
		/// The media-type struct is passed by address, so the native sample reads the caller's copy
		/// directly.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetMediaType(ref AmMediaType pMediaType);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void IsDiscontinuity();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetDiscontinuity([In] int bDiscontinuity);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetMediaTime(out long pTimeStart, out long pTimeEnd);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetMediaTime([In] ref long pTimeStart, [In] ref long pTimeEnd);
	}

	/// <summary>
	/// IUnknown-only interface with two methods, in native slot order.
	/// </summary>
	[ComImport, Guid("288581E0-66CE-11D2-918F-00C0DF10D434"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMediaLocator
	{
		/// <summary>
		/// Input and FilterString are sent as BSTRs built for the call. pOutput is a ref string, so
		/// its current value goes in, and whatever BSTR the callee leaves there comes back as a new
		/// managed string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void FindMediaFile([In, MarshalAs(UnmanagedType.BStr)] string Input, [In, MarshalAs(UnmanagedType.BStr)] string FilterString, [MarshalAs(UnmanagedType.BStr)] ref string pOutput, [In] int Flags);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void AddFoundLocation([In, MarshalAs(UnmanagedType.BStr)] string DirectoryName);
	}

	/// <summary>
	/// With no InterfaceType attribute the runtime treats this as a dual interface. The four
	/// methods therefore follow the IUnknown and IDispatch slots in the vtable.
	/// </summary>
	[ComImport, Guid("AE9472BE-B0C3-11D2-8D24-00A0C9441E20"), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	internal interface IGrfCache
	{
		/// <summary>
		/// The first argument is itself an IGrfCache, and Id is a 64-bit value passed as is. The
		/// filter and pin arguments are sent as interface pointers of their declared types.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void AddFilter([In, MarshalAs(UnmanagedType.Interface)] IGrfCache ChainedCache, [In] long Id, [In, MarshalAs(UnmanagedType.Interface)] IBaseFilter pFilter, [In, MarshalAs(UnmanagedType.LPWStr)] string pName);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ConnectPins([In, MarshalAs(UnmanagedType.Interface)] IGrfCache ChainedCache, [In] long PinID1, [In, MarshalAs(UnmanagedType.Interface)] IPin pPin1, [In] long PinID2, [In, MarshalAs(UnmanagedType.Interface)] IPin pPin2);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetGraph([In, MarshalAs(UnmanagedType.Interface)] IGraphBuilder pGraph);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void DoConnectionsNow();
	}

	/// <summary>
	/// The largest interface here; its methods must stay in native slot order. Several of them pass
	/// or return other interfaces declared in this namespace.
	/// </summary>
	[ComImport, Guid("6BEE3A81-66C9-11D2-918F-00C0DF10D434"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRenderEngine
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetTimelineObject([In, MarshalAs(UnmanagedType.Interface)] AMTimeline pTimeline);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetTimelineObject([Out, MarshalAs(UnmanagedType.Interface)] out AMTimeline ppTimeline);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetFilterGraph([Out, MarshalAs(UnmanagedType.Interface)] out IGraphBuilder ppFG);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetFilterGraph([In, MarshalAs(UnmanagedType.Interface)] IGraphBuilder pFG);
		/// <summary>
		/// Each range setter has a long form and a double form mapped to separate native slots. The
		/// runtime converts nothing between them, so callers pick the form matching the units they
		/// hold.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetInterestRange([In] long Start, [In] long Stop);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetInterestRange2([In] double Start, [In] double Stop);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetRenderRange([In] long Start, [In] long Stop);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetRenderRange2([In] double Start, [In] double Stop);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetGroupOutputPin([In] int Group, [Out, MarshalAs(UnmanagedType.Interface)] out IPin ppRenderPin);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ScrapIt();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void RenderOutputPins();
		/// <summary>
		/// The returned BSTR is copied into a managed string, and the marshaler then frees the
		/// native string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetVendorString();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ConnectFrontEnd();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetSourceConnectCallback([In, MarshalAs(UnmanagedType.Interface)] IGrfCache pCallback);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetDynamicReconnectLevel([In] int Level);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void DoSmartRecompression();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void UseInSmartRecompressionGraph();
		/// <summary>
		/// pOverride is typed as the MediaLocator coclass but is sent as an interface pointer.
		/// Flags is passed through as a plain int.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetSourceNameValidation([In, MarshalAs(UnmanagedType.BStr)] string FilterString, [In, MarshalAs(UnmanagedType.Interface)] MediaLocator pOverride, [In] int Flags);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Commit();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Decommit();
		/// <summary>
		/// pReturn is by reference, so the caller's value goes in and is overwritten with what the
		/// native side stores.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetCaps([In] int Index, ref int pReturn);
	}

	/// <summary>
	/// A separate interface on the same native object, reached by casting a wrapper that already
	/// exposes IRenderEngine.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("6BEE3A82-66C9-11D2-918F-00C0DF10D434")]
	internal interface IRenderEngine2
	{
		/// <summary>
		/// The Guid is passed by value as a 16-byte struct.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetResizerGUID([In] Guid ResizerGuid);
	}

	/// <summary>
	/// IUnknown-only; method order must match the native vtable.
	/// </summary>
	[ComImport, Guid("65BD0710-24D2-4FF7-9324-ED2E5D3ABAFA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMediaDet
	{
		/// <summary>
		/// pBufferSize is by reference so the native side can read and update the size. pBuffer is
		/// a reference to one byte, so callers pass the first element of a buffer that is large
		/// enough.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetBitmapBits([In] double streamTime, ref int pBufferSize, ref byte pBuffer, [In] int Width, [In] int Height);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void WriteBitmapBits([In] double streamTime, [In] int Width, [In] int Height, [In, MarshalAs(UnmanagedType.BStr)] string Filename);
		/// <summary>
		/// The returned pointer is wrapped as the SampleGrabber type.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetSampleGrabber([Out, MarshalAs(UnmanagedType.Interface)] out SampleGrabber ppVal);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void EnterBitmapGrabMode([In] double SeekTime);
	}

	/// <summary>
	/// Base COM interface with one method after the IUnknown slots.
	/// </summary>
	[ComImport, Guid("0000010C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IPersist
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetClassID(out Guid pClassID);
	}

	/// <summary>
	/// In .NET COM interop a derived interface does not inherit vtable slots from its base. The
	/// base method must be redeclared first, with new, so GetClassID keeps the first slot after
	/// IUnknown. Dropping that redeclaration would shift Stop and every later call by one slot.
	/// </summary>
	[ComImport, Guid("56A86899-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMediaFilter : IPersist
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		new void GetClassID(out Guid pClassID);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Stop();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Pause();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Run([In] long tStart);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetState([In] uint dwMilliSecsTimeout, out FilterState State);
		/// <summary>
		/// The clock is passed as an interface pointer; GetSyncSource hands one back the same way.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetSyncSource([In, MarshalAs(UnmanagedType.Interface)] IReferenceClock pClock);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetSyncSource([Out, MarshalAs(UnmanagedType.Interface)] out IReferenceClock pClock);
	}

	/// <summary>
	/// Same redeclaration rule as IMediaFilter: GetClassID is repeated first so the stream methods
	/// land in their native slots.
	/// </summary>
	[ComImport, Guid("00000109-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IPersistStream : IPersist
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		new void GetClassID(out Guid pClassID);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void IsDirty();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Load([In, MarshalAs(UnmanagedType.Interface)] IStream pstm);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Save([In, MarshalAs(UnmanagedType.Interface)] IStream pstm, [In] int fClearDirty);
		/// <summary>
		/// The size comes back in a struct filled by the native side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetSizeMax(out LargeSizeValue pcbSize);
	}

	/// <summary>
	/// IUnknown-only; slot order must match the native vtable.
	/// </summary>
	[ComImport, Guid("6B652FFF-11FE-4FCE-92AD-0266B5D7C78F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		internal interface ISampleGrabber
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void SetOneShot([In] int OneShot);
			/// <summary>
			/// Both media-type methods take the struct by reference, so the native side reads or
			/// fills the caller's copy in place.
			/// </summary>
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void SetMediaType(ref AmMediaType pType);
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void GetConnectedMediaType(ref AmMediaType pType);
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void SetBufferSamples([In] int BufferThem);
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void GetCurrentBuffer([In, Out] ref int pBufferSize, out int pBuffer);
			/// <summary>
			/// The returned interface pointer is wrapped as an IMediaSample, so its PreserveSig
			/// size methods can be called on it directly.
			/// </summary>
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.Interface)]
			IMediaSample GetCurrentSample();
			/// <summary>
			/// If a managed object is passed as the callback, the runtime exposes it through a
			/// COM-callable wrapper so native code can call into it. The int is passed through
			/// unchanged.
			/// </summary>
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void SetCallback([In, MarshalAs(UnmanagedType.Interface)] ISampleGrabberCB pCallback, [In] int WhichMethodToCallback);
		}

	/// <summary>
	/// IUnknown-only; the read method occupies the first slot after IUnknown.
	/// </summary>
	[ComImport, Guid("55272A00-42CB-11CE-8135-00AA004BB851"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IPropertyBag
	{
		/// <summary>
		/// MarshalAs Struct on an object marshals it as a VARIANT, so the value read comes back
		/// converted to a managed object. The error log and unknown object go as interface
		/// pointers.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void RemoteRead([In, MarshalAs(UnmanagedType.LPWStr)] string pszPropName, [Out, MarshalAs(UnmanagedType.Struct)] out object pVar, [In, MarshalAs(UnmanagedType.Interface)] IErrorLog pErrorLog, [In] uint varType, [In, MarshalAs(UnmanagedType.IUnknown)] object pUnkObj);
		/// <summary>
		/// The value is sent as a VARIANT built from the caller's object, passed by reference.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Write([In, MarshalAs(UnmanagedType.LPWStr)] string pszPropName, [In, MarshalAs(UnmanagedType.Struct)] ref object pVar);
	}

	/// <summary>
	/// IUnknown-only clock interface; method order must match the native vtable.
	/// </summary>
	[ComImport, Guid("56A86897-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IReferenceClock
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetTime(out long pTime);
		/// <summary>
		/// The cookie returned here, or by AdvisePeriodic, is the value Unadvise takes later. The
		/// ComAliasName attributes only record the native typedef.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void AdviseTime([In] long baseTime, [In] long streamTime, [In, ComAliasName("DexterLib.ULONG_PTR")] uint hEvent, [ComAliasName("DexterLib.ULONG_PTR")] out uint pdwAdviseCookie);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void AdvisePeriodic([In] long startTime, [In] long periodTime, [In, ComAliasName("DexterLib.ULONG_PTR")] uint hSemaphore, [ComAliasName("DexterLib.ULONG_PTR")] out uint pdwAdviseCookie);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Unadvise([In, ComAliasName("DexterLib.ULONG_PTR")] uint dwAdviseCookie);
	}

	/// <summary>
	/// The get_ and put_ members are declared as plain methods, not properties, so C# callers
	/// invoke them by these names with out arguments.
	/// </summary>
	[ComImport, Guid("4ADA63A0-72D5-11D2-952A-0060081840BC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IResize
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void get_Size(out int piHeight, out int piWidth, out int pFlag);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void get_InputSize(out int piHeight, out int piWidth);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void put_Size([In] int Height, [In] int Width, [In] int Flag);
		/// <summary>
		/// The media type comes back as a struct filled by the native side; put_MediaType sends one
		/// by reference.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void get_MediaType(out AmMediaType pmt);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void put_MediaType([In] ref AmMediaType pmt);
	}

	/// <summary>
	/// IUnknown-only; the pin methods must stay in native slot order.
	/// </summary>
	[ComImport, Guid("56A86891-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		internal interface IPin
		{
			/// <summary>
			/// The receiving pin goes as an interface pointer and the media type by reference, so
			/// the native side reads the caller's struct in place.
			/// </summary>
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void Connect([In, MarshalAs(UnmanagedType.Interface)] IPin pReceivePin, [In] ref AmMediaType pmt);
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void ReceiveConnection([In, MarshalAs(UnmanagedType.Interface)] IPin pConnector, [In] ref AmMediaType pmt);
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void Disconnect();
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void ConnectedTo([MarshalAs(UnmanagedType.Interface)] out IPin pPin);
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void ConnectionMediaType(out AmMediaType pmt);
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void QueryPinInfo(out PIN_INFO pInfo);
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void QueryDirection(out _PinDirection pPinDir);
			/// <summary>
			/// The native wide string is copied into a managed string, and the marshaler then
			/// releases the native buffer with CoTaskMemFree.
			/// </summary>
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void QueryId([MarshalAs(UnmanagedType.LPWStr)] out string Id);
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void QueryAccept([In] ref AmMediaType pmt);
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void EnumMediaTypes([MarshalAs(UnmanagedType.Interface)] out IEnumMediaTypes ppEnum);
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void QueryInternalConnections([MarshalAs(UnmanagedType.Interface)] out IPin apPin, [In, Out] ref uint nPin);
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void EndOfStream();
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void BeginFlush();
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void EndFlush();
			/// <summary>
			/// Start and stop are 64-bit values and the rate is a double, all passed by value.
			/// </summary>
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			void NewSegment([In] long tStart, [In] long tStop, [In] double dRate);
		}
}
