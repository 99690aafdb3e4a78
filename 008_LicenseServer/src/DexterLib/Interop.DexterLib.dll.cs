/*
 * Declares managed views of native COM interfaces for editing a media timeline (sources, tracks
 * and transitions) and for assembling a filter graph of connected filters and pins. Each interface
 * is IUnknown-based (InterfaceType 1), so calls go through the vtable in declaration order, and
 * the member order must match the native layout exactly. Methods that return void carry no HRESULT
 * in C#: the runtime turns a failure code into an exception, while success codes such as S_FALSE
 * return normally. Most timeline time members come in pairs: one takes long times and a variant
 * suffixed 2 takes double times.
 */
using stdole;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DexterLib
{
    /// <summary>
    /// Settings for one media source on the timeline: which span of the media plays, its name,
    /// stream number, frame rate and stretch mode. Values are read out through ref parameters, so
    /// the C# compiler requires each variable to be initialised before the call, even though only
    /// the native side writes it.
    /// </summary>
    [ComImport, Guid("78530B79-61F9-11D2-8CAD-00A024580902"), InterfaceType(1)]
    internal interface IAMTimelineSrc
    {
        /// <summary>
        /// Long times are in 100-nanosecond units and the double variants are in seconds. For
        /// example, a 1.5 s start reads back as 15,000,000 here and as 1.5 from GetMediaTimes2.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMediaTimes(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMediaTimes2(ref double pStart, ref double pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ModifyStopTime(long Stop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ModifyStopTime2(double Stop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void FixMediaTimes(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void FixMediaTimes2(ref double pStart, ref double pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMediaTimes(long Start, long Stop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMediaTimes2(double Start, double Stop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMediaLength(long Length);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMediaLength2(double Length);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMediaLength(ref long pLength);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMediaLength2(ref double pLength);
        /// <summary>
        /// The returned BSTR is copied into a managed string, and the marshaler frees the native
        /// copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetMediaName();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMediaName([In, MarshalAs(UnmanagedType.BStr)] string newVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SpliceWithNext([MarshalAs(UnmanagedType.Interface), In] IAMTimelineObj pNext);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetStreamNumber(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetStreamNumber(int Val);
        /// <summary>
        /// Reports a flag through an int, where zero means false and any non-zero value means true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsNormalRate(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDefaultFPS(ref double pFPS);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDefaultFPS(double FPS);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetStretchMode(ref int pnStretchMode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetStretchMode(int nStretchMode);
    }

    /// <summary>
    /// Holds the sources of one track and edits the time ranges they occupy.
    /// </summary>
    [ComImport, Guid("EAE58538-622E-11D2-8CAD-00A024580902"), InterfaceType(1)]
    internal interface IAMTimelineTrack
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SrcAdd([In, MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pSource);
        /// <summary>
        /// pInOut carries a time into the call and is written back on return, so calling again with
        /// the same variable advances through the sources. ppSrc is a plain out parameter and needs
        /// no initial value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNextSrc([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppSrc, ref long pInOut);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNextSrc2([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppSrc, ref double pInOut);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MoveEverythingBy(long Start, long MoveBy);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MoveEverythingBy2(double Start, double MoveBy);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSourcesCount(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AreYouBlank(ref int pVal);
        /// <summary>
        /// SearchDirection is passed through as a raw int; the native side defines what its values
        /// mean.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSrcAtTime([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppSrc, long Time, int SearchDirection);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSrcAtTime2([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppSrc, double Time, int SearchDirection);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InsertSpace(long rtStart, long rtEnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InsertSpace2(double rtStart, double rtEnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ZeroBetween(long rtStart, long rtEnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ZeroBetween2(double rtStart, double rtEnd);
        /// <summary>
        /// Walks sources by object instead of by time: the previous result goes in as pLast, and
        /// the following source comes back in ppNext.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNextSrcEx([MarshalAs(UnmanagedType.Interface), In] IAMTimelineObj pLast, [MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppNext);
    }

    /// <summary>
    /// Controls a transition's cut point, its input order and a cuts-only flag, each through a
    /// get/set pair.
    /// </summary>
    [ComImport, Guid("BCE0C265-622D-11D2-8CAD-00A024580902"), InterfaceType(1)]
    internal interface IAMTimelineTrans
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCutPoint(ref long pTLTime);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCutPoint2(ref double pTLTime);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCutPoint(long TLTime);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCutPoint2(double TLTime);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSwapInputs(ref int pVal);
        /// <summary>
        /// The set methods take the int by value even though the parameter is named like a pointer;
        /// only the get methods write back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSwapInputs(int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCutsOnly(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCutsOnly(int pVal);
    }

    /// <summary>
    /// Exposes the transitions attached to a timeline object, using the same time-cursor and
    /// time-search shapes as the source methods on a track.
    /// </summary>
    [ComImport, Guid("378FA386-622E-11D2-8CAD-00A024580902"), InterfaceType(1)]
    internal interface IAMTimelineTransable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void TransAdd([MarshalAs(UnmanagedType.Interface), In] IAMTimelineObj pTrans);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void TransGetCount(ref int pCount);
        /// <summary>
        /// As with GetNextSrc, the ref time cursor is read and rewritten, so a loop must reuse one
        /// variable to advance.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNextTrans([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppTrans, ref long pInOut);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNextTrans2([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppTrans, ref double pInOut);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetTransAtTime([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppObj, long Time, int SearchDirection);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetTransAtTime2([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppObj, double Time, int SearchDirection);
    }

    [ComImport, InterfaceType(1), Guid("A8ED5F80-C2C7-11D2-8D39-00A0C9441E20")]
    internal interface IAMTimelineVirtualTrack
    {
        /// <summary>
        /// Writes the priority into a caller-initialised int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void TrackGetPriority(ref int pPriority);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetTrackDirty();
    }

    /// <summary>
    /// A filter in a graph. The members marked new repeat the base interface's slots with identical
    /// signatures. COM interop does not place inherited members into a derived interface's vtable,
    /// so each base method is redeclared here in native order, after GetClassID. Without this,
    /// every later call would land in the wrong slot.
    /// </summary>
    [ComImport, Guid("56A86895-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(1)]
    internal interface IBaseFilter : IMediaFilter
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetClassID(out Guid pClassID);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Stop();
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Pause();
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Run(long tStart);
        /// <summary>
        /// dwMilliSecsTimeout limits how long the call waits for a state change; the state comes
        /// back through the out parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetState([In] uint dwMilliSecsTimeout, out FilterState State);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetSyncSource([In, MarshalAs(UnmanagedType.Interface)] IReferenceClock pClock);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetSyncSource([MarshalAs(UnmanagedType.Interface)] out IReferenceClock pClock);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnumPins([MarshalAs(UnmanagedType.Interface)] out IEnumPins ppEnum);
        /// <summary>
        /// The pin Id is marshalled as a null-terminated UTF-16 string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void FindPin([In, MarshalAs(UnmanagedType.LPWStr)] string Id, [MarshalAs(UnmanagedType.Interface)] out IPin ppPin);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void QueryFilterInfo(out FilterInfo pInfo);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void JoinFilterGraph([In, MarshalAs(UnmanagedType.Interface)] IFilterGraph pGraph, [In, MarshalAs(UnmanagedType.LPWStr)] string pName);
        /// <summary>
        /// The returned wide string is copied into a managed string, and the marshaler releases its
        /// native buffer with CoTaskMemFree.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void QueryVendorInfo([MarshalAs(UnmanagedType.LPWStr)] out string pVendorInfo);
    }

    /// <summary>
    /// Dispatch-capable effect interface whose two members are redeclared from its base with new
    /// and fixed DispIds, so both their slot order and their dispatch identifiers must stay as
    /// written.
    /// </summary>
    [ComImport, Guid("DE75D011-7A65-11D2-8CEA-00A0C9441E20"), TypeLibType((short)0x1040)]
    internal interface IDxtJpeg : IDXEffect
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030016)]
        new void ApplyChanges();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030017)]
        new void LoadDefSettings();
    }

    /// <summary>
    /// Filter enumerator. Next declares a single out IBaseFilter, so each call returns at most one
    /// filter. Call it with cFilters 1 and stop when pcFetched is 0; that end signal is a success
    /// code, so it raises no exception.
    /// </summary>
    [ComImport, Guid("56A86893-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(1)]
    internal interface IEnumFilters
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Next([In] uint cFilters, [MarshalAs(UnmanagedType.Interface)] out IBaseFilter ppFilter, out uint pcFetched);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Skip([In] uint cFilters);
        /// <summary>
        /// Reset rewinds to the first element; Clone yields a separate enumerator at the same
        /// position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IEnumFilters ppEnum);
    }

    /// <summary>
    /// Unlike the other enumerators, Next takes a raw IntPtr. The caller must therefore supply
    /// native memory for the returned media-type pointers and release both those pointers and the
    /// structures they reference.
    /// </summary>
    [ComImport, Guid("89C31040-846B-11CE-97D3-00AA0055595A"), InterfaceType(1), ComConversionLoss]
    internal interface IEnumMediaTypes
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Next([In] uint cMediaTypes, [Out] IntPtr ppMediaTypes, out uint pcFetched);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Skip([In] uint cMediaTypes);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IEnumMediaTypes ppEnum);
    }

    /// <summary>
    /// Follows the same one-at-a-time pattern as the filter enumerator: the out parameter holds one
    /// IPin, and a pcFetched of 0 marks the end.
    /// </summary>
    [ComImport, InterfaceType(1), Guid("56A86892-0AD4-11CE-B03A-0020AF0BA770")]
    internal interface IEnumPins
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Next([In] uint cPins, [MarshalAs(UnmanagedType.Interface)] out IPin ppPins, out uint pcFetched);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Skip([In] uint cPins);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IEnumPins ppEnum);
    }

    [ComImport, Guid("3127CA40-446E-11CE-8135-00AA004BB851"), InterfaceType(1)]
    internal interface IErrorLog
    {
        /// <summary>
        /// pExcepInfo is passed by reference but marked In, so the callee reads the struct and
        /// nothing is copied back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddError([In, MarshalAs(UnmanagedType.LPWStr)] string pszPropName, [In] ref EXCEPINFO pExcepInfo);
    }

    /// <summary>
    /// Manages graph membership and pin connections. ConnectDirect takes the media type by
    /// reference, so callers must pass an actual AmMediaType struct and cannot pass null.
    /// </summary>
    [ComImport, InterfaceType(1), Guid("56A8689F-0AD4-11CE-B03A-0020AF0BA770")]
    internal interface IFilterGraph
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddFilter([In, MarshalAs(UnmanagedType.Interface)] IBaseFilter pFilter, [In, MarshalAs(UnmanagedType.LPWStr)] string pName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveFilter([In, MarshalAs(UnmanagedType.Interface)] IBaseFilter pFilter);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnumFilters([MarshalAs(UnmanagedType.Interface)] out IEnumFilters ppEnum);
        /// <summary>
        /// A name that is not found surfaces as an exception, because the failure HRESULT is
        /// converted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void FindFilterByName([In, MarshalAs(UnmanagedType.LPWStr)] string pName, [MarshalAs(UnmanagedType.Interface)] out IBaseFilter ppFilter);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConnectDirect([In, MarshalAs(UnmanagedType.Interface)] IPin ppinOut, [In, MarshalAs(UnmanagedType.Interface)] IPin ppinIn, [In] ref AmMediaType pmt);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reconnect([In, MarshalAs(UnmanagedType.Interface)] IPin pPin);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Disconnect([In, MarshalAs(UnmanagedType.Interface)] IPin pPin);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDefaultSyncSource();
    }

    [ComImport, InterfaceType(1), Guid("F03FA8DE-879A-4D59-9B2C-26BB1CF83461")]
    internal interface IFindCompressorCB
    {
        /// <summary>
        /// Single-method interface: given two media types by reference, it yields a filter through
        /// ppFilter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCompressor(ref AmMediaType pType, ref AmMediaType pCompType, [MarshalAs(UnmanagedType.Interface)] out IBaseFilter ppFilter);
    }

    /// <summary>
    /// Extends the graph interface. Its first eight members repeat IFilterGraph's with new, in the
    /// same order, so the vtable slots line up; the builder-specific methods follow them.
    /// </summary>
    [ComImport, Guid("56A868A9-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(1)]
    internal interface IGraphBuilder : IFilterGraph
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void AddFilter([In, MarshalAs(UnmanagedType.Interface)] IBaseFilter pFilter, [In, MarshalAs(UnmanagedType.LPWStr)] string pName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void RemoveFilter([In, MarshalAs(UnmanagedType.Interface)] IBaseFilter pFilter);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void EnumFilters([MarshalAs(UnmanagedType.Interface)] out IEnumFilters ppEnum);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void FindFilterByName([In, MarshalAs(UnmanagedType.LPWStr)] string pName, [MarshalAs(UnmanagedType.Interface)] out IBaseFilter ppFilter);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void ConnectDirect([In, MarshalAs(UnmanagedType.Interface)] IPin ppinOut, [In, MarshalAs(UnmanagedType.Interface)] IPin ppinIn, [In] ref AmMediaType pmt);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Reconnect([In, MarshalAs(UnmanagedType.Interface)] IPin pPin);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Disconnect([In, MarshalAs(UnmanagedType.Interface)] IPin pPin);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetDefaultSyncSource();
        /// <summary>
        /// Connect and Render take no media type argument, unlike ConnectDirect.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Connect([In, MarshalAs(UnmanagedType.Interface)] IPin ppinOut, [In, MarshalAs(UnmanagedType.Interface)] IPin ppinIn);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Render([In, MarshalAs(UnmanagedType.Interface)] IPin ppinOut);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RenderFile([In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFile, [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrPlayList);
        /// <summary>
        /// The created source filter comes back through ppFilter, and lpcwstrFilterName is the name
        /// it gets in the graph.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddSourceFilter([In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFileName, [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFilterName, [MarshalAs(UnmanagedType.Interface)] out IBaseFilter ppFilter);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLogFile([In, ComAliasName("DexterLib.ULONG_PTR")] uint hFile);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Abort();
        /// <summary>
        /// Abort and ShouldOperationContinue both return void here, so success and S_FALSE answers
        /// return normally and only failure codes raise an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ShouldOperationContinue();
    }
}
