/*
 * Wraps a native COM timeline group object, which manages a set of tracks, its output settings and
 * its link to a timeline. Constructing it with new creates the COM class named by the Guid
 * attribute, and every call is forwarded by the runtime to that object through the interface that
 * declares it. No member has a managed body, so track ordering, media type, frame rate and
 * recompression state are all held and checked natively. A failing HRESULT surfaces to the caller
 * as an exception. Parameter direction matters: ref values are sent in and read back, out values
 * are only read back, and [In] values are only sent.
 */
namespace DexterLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None generates no class interface, so members are reached through the
    /// listed interfaces or this class. ComImport with the Guid tells the runtime which COM class
    /// to create on new.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), ComImport, Guid("F6D371E1-B8A6-11D2-8023-00C0DF10D434"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    internal class AMTimelineGroupClass : AMTimelineGroup, IAMTimelineGroup, IAMTimelineComp, IAMTimelineObj
    {
        /// <summary>
        /// InternalCall with MethodCodeType.Runtime has the runtime build each body. It marshals
        /// the arguments, calls the COM method and raises an exception on a failing HRESULT. Every
        /// signature must match its native interface slot exactly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ClearDirty();
        /// <summary>
        /// ClearRecompressFormatDirty and IsRecompressFormatDirty work on one native flag; the
        /// latter reports it through a ref int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ClearRecompressFormatDirty();
        /// <summary>
        /// Start and stop are marshaled in and the adjusted values are written back into the same
        /// variables, so initialise them first.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void FixTimes(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void FixTimes2(ref double pStart, ref double pStop);
        /// <summary>
        /// Two counts come back through ref ints for the major type passed by value. Both ints are
        /// also marshaled in, so give them initial values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetCountOfType(ref int pVal, ref int pValWithComps, [ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] TimelineMajorType majortype);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDirtyRange(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDirtyRange2(ref double pStart, ref double pStop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetEmbedDepth(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetGenID(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetGroupIBelongTo([MarshalAs(UnmanagedType.Interface)] out AMTimelineGroup ppGroup);
        /// <summary>
        /// The returned BSTR is copied into a managed string, and the native copy is freed by the
        /// marshaler.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string GetGroupName();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetLocked(ref int pVal);
        /// <summary>
        /// AmMediaType is returned by value through out, so only the struct fields themselves are
        /// copied back. Any memory those fields point to stays native.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetMediaType(out AmMediaType pMediaType);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetMuted(ref int pVal);
        /// <summary>
        /// pVirtualTrack is marshaled in only, and the next track comes back through out as a new
        /// wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetNextVTrack([In, MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pVirtualTrack, [MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppNextVirtualTrack);
        /// <summary>
        /// Declared out, unlike the other getters, so no starting value is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetOutputBuffering(out int pnBuffer);
        /// <summary>
        /// pFPS is ref, so its current value is sent in and the native frame rate is written back
        /// over it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetOutputFPS(ref double pFPS);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetPreviewMode(ref int pfPreview);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetPriority(ref int pPriority);
        /// <summary>
        /// This overload takes the layer index by value, so the caller never sees how far the
        /// search went. GetRecursiveLayerOfTypeI below returns that through its ref index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetRecursiveLayerOfType([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppVirtualTrack, int WhichLayer, [ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] TimelineMajorType Type);
        /// <summary>
        /// [In, Out] on pWhichLayer sends the index in and copies the native value back. For
        /// example, passing 2 may return with a different number once the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetRecursiveLayerOfTypeI([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppVirtualTrack, [In, Out] ref int pWhichLayer, [ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] TimelineMajorType Type);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern PropertySetter GetPropertySetter();
        /// <summary>
        /// ppFormat is an IntPtr, so no marshaling happens. The caller must pass a valid native
        /// address and owns whatever memory the call writes through it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetSmartRecompressFormat(IntPtr ppFormat);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetStartStop(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetStartStop2(ref double pStart, ref double pStop);
        /// <summary>
        /// GetTimeline returns through out, so nothing is sent in. GetTimelineNoRef below takes
        /// ref, so a reference held in ppResult is also sent to the native side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetTimeline([MarshalAs(UnmanagedType.Interface)] out AMTimeline ppTimeline);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetTimelineNoRef([MarshalAs(UnmanagedType.Interface)] ref AMTimeline ppResult);
        /// <summary>
        /// ComAliasName only records the type-library enum name. The value crosses as the enum's
        /// underlying integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetTimelineType([ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] ref TimelineMajorType pVal);
        /// <summary>
        /// Returned as a bare IUnknown, so callers cast to the interface they need. An unsupported
        /// cast throws InvalidCastException.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern object GetSubObject();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetSubObjectGUID(ref Guid pVal);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string GetSubObjectGUIDB();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetSubObjectLoaded(ref int pVal);
        /// <summary>
        /// Only the address of pData's first byte crosses, and the buffer length is carried
        /// separately in pSize. Keep them consistent, because nothing here checks it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetUserData(ref byte pData, ref int pSize);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetUserID(ref int pVal);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string GetUserName();
        /// <summary>
        /// Which is a by-value index. The track comes back through out as a runtime callable
        /// wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetVTrack([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppVirtualTrack, int Which);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void IsRecompressFormatDirty(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void IsSmartRecompressFormatSet(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Remove();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RemoveAll();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetDirtyRange(long Start, long Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetDirtyRange2(double Start, double Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetGroupName([MarshalAs(UnmanagedType.BStr)] string pGroupName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetLocked(int newVal);
        /// <summary>
        /// [In] on a ref struct sends the AmMediaType to the native side without copying changes
        /// back into the caller's variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetMediaType([In] ref AmMediaType pMediaType);
        /// <summary>
        /// Takes the media type as one [In] int rather than a struct, so callers that cannot build
        /// an AmMediaType can still set it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetMediaTypeForVB([In] int Val);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetMuted(int newVal);
        /// <summary>
        /// The buffer count is passed by value and read back later by GetOutputBuffering.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetOutputBuffering([In] int nBuffer);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetOutputFPS(double FPS);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetPreviewMode(int fPreview);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetPropertySetter([MarshalAs(UnmanagedType.Interface)] PropertySetter newVal);
        /// <summary>
        /// The source is passed as an interface pointer. Which format is taken from it is decided
        /// natively.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetRecompFormatFromSource([MarshalAs(UnmanagedType.Interface)] AMTimelineSrc pSource);
        /// <summary>
        /// Only the address of a single int crosses, so a longer format block must begin at that
        /// int and stay alive for the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSmartRecompressFormat(ref int pFormat);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetStartStop(long Start, long Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetStartStop2(double Start, double Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSubObject([MarshalAs(UnmanagedType.IUnknown)] object newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSubObjectGUID(Guid newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSubObjectGUIDB([MarshalAs(UnmanagedType.BStr)] string newVal);
        /// <summary>
        /// The timeline is passed as an interface pointer. Calling SetTimeline and then GetTimeline
        /// returns a wrapper for whatever the native group then holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetTimeline([MarshalAs(UnmanagedType.Interface)] AMTimeline pTimeline);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetTimelineType([ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] TimelineMajorType newVal);
        /// <summary>
        /// Only the address of the first byte is sent, and Size is the only length the native side
        /// receives.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetUserData(ref byte pData, int Size);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetUserID(int newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetUserName([MarshalAs(UnmanagedType.BStr)] string newVal);
        /// <summary>
        /// The count comes back through a ref int, so initialise it before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void VTrackGetCount(ref int pVal);
        /// <summary>
        /// Inserts the given track at the by-value priority. Priorities of existing tracks are then
        /// held natively and can be read with GetPriority or GetVTrack.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void VTrackInsBefore([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pVirtualTrack, int priority);
        /// <summary>
        /// Both arguments are track priorities passed by value, and only their order changes; the
        /// tracks themselves are not passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void VTrackSwapPriorities(int VirtualTrackA, int VirtualTrackB);
    }
}
