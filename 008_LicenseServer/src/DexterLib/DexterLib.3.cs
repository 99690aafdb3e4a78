/*
 * Declares COM interop types for DexterLib: imported interfaces whose methods map, in declared
 * order, onto native vtable slots, and coclass wrappers that the runtime creates from their GUIDs.
 * Managed code creates a coclass such as SampleGrabberClass with new. The runtime binds each
 * extern InternalCall method to the matching COM interface method, so none of these members has a
 * managed body. Data crosses the boundary under each parameter's MarshalAs rule: BSTR or LPWStr
 * strings, IUnknown or typed interface pointers, and ref byte or IntPtr for raw buffers. Callbacks
 * run the other way: a managed ISampleGrabberCB passed to SampleGrabberClass.SetCallback, or an
 * IFindCompressorCB passed to ISmartRenderEngine.SetFindCompressorCB, is called from native code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace DexterLib
{
	/// <summary>
	/// DexterLib Interface ISampleGrabberCB
	/// </summary>
	[ComImport, Guid("0579154A-2B53-4994-B0D0-E773148EFF85"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ISampleGrabberCB
	{
		/// <summary>
		/// For an InterfaceIsIUnknown import, the runtime places these methods after IUnknown's
		/// three in declared order. SampleCB must therefore stay before BufferCB, or native calls
		/// land in the wrong method. This method receives the sample as an interface pointer rather
		/// than as copied bytes.
		/// </summary>
		void SampleCB(
			double SampleTime,
			[In, MarshalAs(UnmanagedType.Interface)] IMediaSample pSample);

		/// <summary>
		/// The data arrives as a ref to its first byte, with BufferLen giving the length. A managed
		/// implementer sees only that first element through the ref, so reading the rest needs
		/// pointer access bounded by BufferLen.
		/// </summary>
		void BufferCB(
			double SampleTime,
			ref byte pBuffer,
			int BufferLen);
	}


	/// <summary>
	/// DexterLib Interface ISequentialStream
	/// </summary>
	[ComImport, Guid("0C733A30-2A1C-11CE-ADE5-00AA0044773D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ISequentialStream
	{
		/// <summary>
		/// Reads up to cb bytes into the buffer starting at pv and reports the count actually read
		/// through pcbRead.
		/// </summary>
		void RemoteRead(
			out byte pv,
			[In] uint cb,
			out uint pcbRead);

		/// <summary>
		/// Writes cb bytes starting at the referenced first byte, and pcbWritten returns how many
		/// were accepted.
		/// </summary>
		void RemoteWrite(
			[In] ref byte pv,
			[In] uint cb,
			out uint pcbWritten);
	}


	/// <summary>
	/// DexterLib Interface ISmartRenderEngine
	/// </summary>
	[ComImport, Guid("F03FA8CE-879A-4D59-9B2C-26BB1CF83461"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ISmartRenderEngine
	{
		/// <summary>
		/// Group is an int index. Because the method returns void, a failing HRESULT surfaces as a
		/// COMException rather than as a return code.
		/// </summary>
		void SetGroupCompressor(
			[In] int Group,
			[In, MarshalAs(UnmanagedType.Interface)] IBaseFilter pCompressor);

		/// <summary>
		/// pCompressor is passed by ref, so the interface the caller holds is sent in and then
		/// replaced by the one native code returns.
		/// </summary>
		void GetGroupCompressor(
			[In] int Group,
			[MarshalAs(UnmanagedType.Interface)] ref IBaseFilter pCompressor);

		/// <summary>
		/// A managed object passed here is exposed to native code through a COM callable wrapper.
		/// </summary>
		void SetFindCompressorCB(
			[In, MarshalAs(UnmanagedType.Interface)] IFindCompressorCB pCallback);
	}


	/// <summary>
	/// DexterLib Interface IStream
	/// </summary>
	[ComImport, Guid("0000000C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IStream : ISequentialStream
	{
		/// <summary>
		/// Both ISequentialStream methods are declared again because .NET does not place a base
		/// ComImport interface's methods in the derived interface's vtable. Without these two
		/// entries, every later IStream slot would shift down by two.
		/// </summary>
		void RemoteRead(
			[Out] out byte pv,
			[In] uint cb,
			[Out] out uint pcbRead);

		void RemoteWrite(
			[In] ref byte pv,
			[In] uint cb,
			[Out] out uint pcbWritten);

		/// <summary>
		/// dlibMove is measured from the point chosen by dwOrigin, and the resulting position comes
		/// back in plibNewPosition.
		/// </summary>
		void RemoteSeek(
			[In] StreamOffset dlibMove,
			[In] uint dwOrigin,
			[Out] out LargeSizeValue plibNewPosition);

		void SetSize([In] LargeSizeValue libNewSize);

		/// <summary>
		/// Returns separate counts for the bytes read from this stream and the bytes written to
		/// pstm.
		/// </summary>
		void RemoteCopyTo(
			[In, MarshalAs(UnmanagedType.Interface)] IStream pstm,
			[In] LargeSizeValue cb,
			[Out] out LargeSizeValue pcbRead,
			[Out] out LargeSizeValue pcbWritten);

		/// <summary>
		/// grfCommitFlags is passed through unchanged as a raw uint flag value.
		/// </summary>
		void Commit([In] uint grfCommitFlags);

		void Revert();

		/// <summary>
		/// LockRegion and UnlockRegion take the same offset, length and lock type, so an unlock
		/// must repeat the values used for the lock.
		/// </summary>
		void LockRegion(
			[In] LargeSizeValue libOffset,
			[In] LargeSizeValue cb,
			[In] uint dwLockType);

		void UnlockRegion(
			[In] LargeSizeValue libOffset,
			[In] LargeSizeValue cb,
			[In] uint dwLockType);

		/// <summary>
		/// grfStatFlag is a raw flag value, and the statistics come back as a StreamStats struct
		/// whose layout must match the native one.
		/// </summary>
		void Stat(
			[Out] out StreamStats pstatstg,
			[In] uint grfStatFlag);

		/// <summary>
		/// The clone comes back as a separate interface reference with its own runtime callable
		/// wrapper.
		/// </summary>
		void Clone([Out, MarshalAs(UnmanagedType.Interface)] out IStream ppstm);
	}


	/// <summary>
	/// DexterLib Interface IXml2Dex
	/// </summary>
	[ComImport, Guid("18C628ED-962A-11D2-8D08-00A0C9441E20"), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	internal interface IXml2Dex
	{
		/// <summary>
		/// With no InterfaceType attribute the runtime treats IXml2Dex as dual, so its slots follow
		/// IDispatch's methods and these declarations must keep the native order. Graphs and
		/// timelines are passed as plain IUnknown objects, so the compiler does no type check on
		/// them.
		/// </summary>
		void CreateGraphFromFile(
			[Out, MarshalAs(UnmanagedType.IUnknown)] out object ppGraph,
			[In, MarshalAs(UnmanagedType.IUnknown)] object pTimeline,
			[In, MarshalAs(UnmanagedType.BStr)] string Filename);

		/// <summary>
		/// The marshaler allocates Filename as a BSTR for the call and frees it afterwards.
		/// </summary>
		void WriteGrfFile(
			[In, MarshalAs(UnmanagedType.IUnknown)] object pGraph,
			[In, MarshalAs(UnmanagedType.BStr)] string Filename);

		void WriteXMLFile(
			[In, MarshalAs(UnmanagedType.IUnknown)] object pTimeline,
			[In, MarshalAs(UnmanagedType.BStr)] string Filename);

		void ReadXMLFile(
			[In, MarshalAs(UnmanagedType.IUnknown)] object pTimeline,
			[In, MarshalAs(UnmanagedType.BStr)] string XMLName);

		/// <summary>
		/// dStart and dEnd are doubles bounding the part of the timeline acted on; WriteXMLPart and
		/// CopyXML take the same pair.
		/// </summary>
		void Delete(
			[In, MarshalAs(UnmanagedType.IUnknown)] object pTimeline,
			[In] double dStart,
			[In] double dEnd);

		void WriteXMLPart(
			[In, MarshalAs(UnmanagedType.IUnknown)] object pTimeline,
			[In] double dStart,
			[In] double dEnd,
			[In, MarshalAs(UnmanagedType.BStr)] string Filename);

		/// <summary>
		/// Takes only a start point and no end, as does PasteXML.
		/// </summary>
		void PasteXMLFile(
			[In, MarshalAs(UnmanagedType.IUnknown)] object pTimeline,
			[In] double dStart,
			[In, MarshalAs(UnmanagedType.BStr)] string Filename);

		void CopyXML(
			[In, MarshalAs(UnmanagedType.IUnknown)] object pTimeline,
			[In] double dStart,
			[In] double dEnd);

		void PasteXML(
			[In, MarshalAs(UnmanagedType.IUnknown)] object pTimeline,
			[In] double dStart);

		void Reset();

		/// <summary>
		/// pxml is typed as IUnknown, so the compiler accepts any object here.
		/// </summary>
		void ReadXML([In, MarshalAs(UnmanagedType.IUnknown)] object pTimeline, [In, MarshalAs(UnmanagedType.IUnknown)] object pxml);

		/// <summary>
		/// pbstrXML is in/out: its current value goes to native code as a BSTR, and the BSTR that
		/// comes back is converted and assigned to it.
		/// </summary>
		void WriteXML(
			[In, MarshalAs(UnmanagedType.IUnknown)] object pTimeline,
			[In, Out, MarshalAs(UnmanagedType.BStr)] ref string pbstrXML);
	}


	/// <summary>
	/// DexterLib CoMediaDetClass
	/// </summary>
	[ComImport, Guid("65BD0711-24D2-4FF7-9324-ED2E5D3ABAFA"), TypeLibType(TypeLibTypeFlags.FCanCreate),
	ClassInterface(ClassInterfaceType.None)]
	internal class MediaDetClass : IMediaDet, MediaDet
	{
		//  Methods

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetBitmapBits(
			double streamTime,
			[In, Out] ref int pBufferSize,
			[In, Out] ref byte pBuffer,
			int Width,
			int Height);

		/// <summary>
		/// InternalCall with the Runtime code type means the runtime forwards the call to the COM
		/// object's implementation of the same interface method. Filename is sent as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void WriteBitmapBits(
			double streamTime,
			int Width,
			int Height,
			[In, MarshalAs(UnmanagedType.BStr)] string Filename);

		/// <summary>
		/// The grabber comes back typed as the SampleGrabber coclass interface rather than as
		/// ISampleGrabber.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetSampleGrabber(
			[Out, MarshalAs(UnmanagedType.Interface)] out SampleGrabber ppVal);

		/// <summary>
		/// SeekTime is a double, and a failing HRESULT is thrown as an exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void EnterBitmapGrabMode(double SeekTime);
	}


	/// <summary>
	/// DexterLib CoMediaLocatorClass
	/// </summary>
	[ComImport, Guid("CC1101F2-79DC-11D2-8CE6-00A0C9441E20"), ClassInterface(ClassInterfaceType.None),
TypeLibType(TypeLibTypeFlags.FCanCreate)]
	internal class MediaLocatorClass : IMediaLocator, MediaLocator
	{
		//  Methods

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void FindMediaFile(
			[In, MarshalAs(UnmanagedType.BStr)] string Input,
			[In, MarshalAs(UnmanagedType.BStr)] string FilterString,
			[In, Out, MarshalAs(UnmanagedType.BStr)] ref string pOutput,
			int Flags);

		/// <summary>
		/// DirectoryName is marshaled as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void AddFoundLocation(
			[In, MarshalAs(UnmanagedType.BStr)] string DirectoryName);
	}


	/// <summary>
	/// DexterLib CoNullRendererClass
	/// </summary>
	[ComImport, Guid("C1F400A4-3F08-11D3-9F0B-006008039E37"), TypeLibType(TypeLibTypeFlags.FCanCreate),
	ClassInterface(ClassInterfaceType.None)]
	internal class NullRendererClass : IBaseFilter, NullRenderer
	{
		//  Methods

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetClassID(out Guid pClassID);

		/// <summary>
		/// Stop, Pause and Run take no managed action of their own; the runtime forwards each call
		/// to the native filter. Run takes tStart as a long.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void Stop();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void Pause();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void Run(long tStart);

		/// <summary>
		/// dwMilliSecsTimeout bounds how long the call may wait before State is returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetState(
			[In] uint dwMilliSecsTimeout,
			[Out] out FilterState State);

		/// <summary>
		/// A null clock is sent to native code as a null interface pointer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetSyncSource(
			[In, MarshalAs(UnmanagedType.Interface)] IReferenceClock pClock);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetSyncSource(
			[Out, MarshalAs(UnmanagedType.Interface)] out IReferenceClock pClock);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void EnumPins([Out, MarshalAs(UnmanagedType.Interface)] out IEnumPins ppEnum);

		/// <summary>
		/// Id goes out as a null-terminated UTF-16 LPWStr rather than as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void FindPin(
			[In, MarshalAs(UnmanagedType.LPWStr)] string Id,
			[Out, MarshalAs(UnmanagedType.Interface)] out IPin ppPin);

		/// <summary>
		/// FilterInfo comes back as an out struct, so its managed layout must match the native one.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void QueryFilterInfo(out FilterInfo pInfo);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void JoinFilterGraph(
			[In, MarshalAs(UnmanagedType.Interface)] IFilterGraph pGraph,
			[In, MarshalAs(UnmanagedType.LPWStr)] string pName);

		/// <summary>
		/// The out LPWStr is converted to a managed string, and the marshaler releases the native
		/// buffer with CoTaskMemFree.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void QueryVendorInfo([Out, MarshalAs(UnmanagedType.LPWStr)] out string pVendorInfo);
	}


	/// <summary>
	/// DexterLib CoPropertySetterClass
	/// </summary>
	[ComImport, Guid("ADF95821-DED7-11D2-ACBE-0080C75E246E"), ClassInterface(ClassInterfaceType.None), TypeLibType(
	TypeLibTypeFlags.FCanCreate)]
	internal class PropertySetterClass : IAMSetErrorLog, IPropertySetter, PropertySetter
	{
		//  Methods

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void LoadXML([In, MarshalAs(UnmanagedType.IUnknown)] object pxml);

		/// <summary>
		/// cbXML is a byte count, unlike the character count used by PrintXMLW. pcbPrinted returns
		/// how many bytes were written, and indent is passed as given.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void PrintXML(
			out byte pszXML,
			[In] int cbXML,
			out int pcbPrinted,
			[In] int indent);

		/// <summary>
		/// The range rtStart to rtStop is given as long time values.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void CloneProps(
			[Out, MarshalAs(UnmanagedType.Interface)] out PropertySetter ppSetter,
			[In] long rtStart,
			[In] long rtStop);

		/// <summary>
		/// ComAliasName only records the native type name for tools and does not change marshaling.
		/// paValue is passed by ref, so native code receives its address.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void AddProp(
			[ComAliasName("DexterLib.DEXTER_PARAM")] [In] DexterParam Param,
			[ComAliasName("DexterLib.DEXTER_VALUE")] [In] ref DexterValue paValue);

		/// <summary>
		/// paParam and paValue are raw IntPtr values that are passed without marshaling, so the
		/// caller owns whatever memory they point to. pcParams returns the count.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetProps(
			out int pcParams,
			[Out, ComAliasName("DexterLib.DEXTER_PARAM")] IntPtr paParam,
			[Out, ComAliasName("DexterLib.DEXTER_VALUE")] IntPtr paValue);

		/// <summary>
		/// The count and the first DexterParam and DexterValue are passed back by ref, so their
		/// addresses reach native code.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void FreeProps(
			[In] int cParams,
			[ComAliasName("DexterLib.DEXTER_PARAM")] [In] ref DexterParam paParam,
			[ComAliasName("DexterLib.DEXTER_VALUE")] [In] ref DexterValue paValue);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void ClearProps();

		/// <summary>
		/// ppb is a raw IntPtr, and pcSize returns the blob's size.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SaveToBlob(out int pcSize, [Out] IntPtr ppb);

		/// <summary>
		/// Takes the size and a ref to the blob's first byte, mirroring the output of SaveToBlob.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void LoadFromBlob([In] int cSize, [In] ref byte pb);

		/// <summary>
		/// pTarget can be any COM object, passed as IUnknown, and rtNow is a long time value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetProps(
			[In, MarshalAs(UnmanagedType.IUnknown)] object pTarget,
			[In] long rtNow);

		/// <summary>
		/// This is the wide-character twin of PrintXML. Its ushort elements hold UTF-16 code units,
		/// so cchXML and pcchPrinted count characters rather than bytes.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void PrintXMLW(
			out ushort pszXML,
			[In] int cchXML,
			out int pcchPrinted,
			[In] int indent);
	}


	/// <summary>
	/// DexterLib CoRenderEngineClass
	/// </summary>
	[ComImport, Guid("64D8A8E0-80A2-11D2-8CF3-00A0C9441E20"), ClassInterface(ClassInterfaceType.None), TypeLibType(
	TypeLibTypeFlags.FCanCreate)]
	internal class RenderEngineClass : IAMSetErrorLog, IRenderEngine, IRenderEngine2, RenderEngine
	{
		//  Methods

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetTimelineObject(
			[MarshalAs(UnmanagedType.Interface)] AMTimeline pTimeline);

		/// <summary>
		/// The timeline is typed as the AMTimeline coclass interface in both SetTimelineObject and
		/// GetTimelineObject.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetTimelineObject(
			[MarshalAs(UnmanagedType.Interface)] out AMTimeline ppTimeline);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetFilterGraph(
			[MarshalAs(UnmanagedType.Interface)] out IGraphBuilder ppFG);

		/// <summary>
		/// A managed IGraphBuilder passed here reaches native code as an interface pointer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetFilterGraph([MarshalAs(UnmanagedType.Interface)] IGraphBuilder pFG);

		/// <summary>
		/// This is the long form of the range; SetInterestRange2 takes the same bounds as doubles.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetInterestRange(long Start, long Stop);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetInterestRange2(double Start, double Stop);

		/// <summary>
		/// Same pairing as for the interest range: longs here, and doubles in SetRenderRange2.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetRenderRange(long Start, long Stop);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetRenderRange2(double Start, double Stop);

		/// <summary>
		/// Group is an int index, and the output pin comes back as an interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetGroupOutputPin(
			int Group,
			[MarshalAs(UnmanagedType.Interface)] out IPin ppRenderPin);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void ScrapIt();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void RenderOutputPins();

		/// <summary>
		/// The BSTR return value is converted to a managed string and freed by the marshaler, and a
		/// failing HRESULT is thrown instead of returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetVendorString();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void ConnectFrontEnd();

		/// <summary>
		/// The callback is typed as IGrfCache and is exposed to native code through a COM callable
		/// wrapper if it is managed.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetSourceConnectCallback(
			[MarshalAs(UnmanagedType.Interface)] IGrfCache pCallback);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetDynamicReconnectLevel(int Level);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void DoSmartRecompression();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void UseInSmartRecompressionGraph();

		/// <summary>
		/// pOverride is typed as the MediaLocator coclass interface, so a MediaLocatorClass
		/// instance can be passed directly.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetSourceNameValidation(
			[In, MarshalAs(UnmanagedType.BStr)] string FilterString,
			[In, MarshalAs(UnmanagedType.Interface)] MediaLocator pOverride,
			int Flags);

		/// <summary>
		/// Commit and its counterpart Decommit take no arguments.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void Commit();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void Decommit();

		/// <summary>
		/// pReturn is ref: its current value goes in, and native code writes the result back.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetCaps(int Index, ref int pReturn);

		/// <summary>
		/// ResizerGuid is passed by value as a 16-byte struct.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetResizerGUID(Guid ResizerGuid);
	}


	/// <summary>
	/// DexterLib CoSampleGrabberClass
	/// </summary>
	[ComImport, Guid("C1F400A0-3F08-11D3-9F0B-006008039E37"), TypeLibType(TypeLibTypeFlags.FCanCreate), 
	ClassInterface(ClassInterfaceType.None)]
	internal class SampleGrabberClass : ISampleGrabber, SampleGrabber
	{
		//  Methods

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetOneShot([In] int OneShot);

		/// <summary>
		/// pType is passed by ref, so native code reads the AmMediaType at its address, and the
		/// struct layout must match the native one.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetMediaType([In] ref AmMediaType pType);

		/// <summary>
		/// Fills the caller's AmMediaType through the ref.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetConnectedMediaType(
			ref AmMediaType pType);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetBufferSamples(int BufferThem);

		/// <summary>
		/// pBufferSize is in/out: the caller sends its size and native code writes a size back.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetCurrentBuffer(
			[In, Out] ref int pBufferSize,
			[Out] out int pBuffer);

		/// <summary>
		/// The return value maps to the native method's trailing out parameter, and a failing
		/// HRESULT is thrown instead.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern IMediaSample GetCurrentSample();

		/// <summary>
		/// The callback object is handed to native code through a COM callable wrapper.
		/// WhichMethodToCallback selects which of the two ISampleGrabberCB methods the grabber
		/// calls.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetCallback(
			[In, MarshalAs(UnmanagedType.Interface)] ISampleGrabberCB pCallback,
			int WhichMethodToCallback);
	}
}
