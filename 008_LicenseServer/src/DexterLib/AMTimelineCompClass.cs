/*
 * Declares a managed wrapper for a COM composition node that exposes virtual-track, effect and
 * transition members along with the general timeline-object members. As in the timeline class,
 * each member is a runtime-forwarded extern with no managed logic. Failing HRESULTs become
 * exceptions, and the caller must initialize every ref parameter. Child objects move in and out as
 * IAMTimelineObj references: virtual tracks through VTrackInsBefore, GetVTrack and GetNextVTrack,
 * effects through EffectInsBefore and GetEffect, and transitions through TransAdd and the
 * GetTransAtTime and GetNextTrans lookups. GetTimelineNoRef and GetGroupIBelongTo return the
 * AMTimeline and AMTimelineGroup the node is linked to.
 */
namespace DexterLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// As with the timeline class, new creates the object through COM by its class ID. Since it
    /// implements IAMTimelineObj along with the composition, effectable, transable and
    /// virtual-track interfaces, one wrapper can be cast to any of them. It can also be passed
    /// wherever an IAMTimelineObj parameter is expected.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("74d2ec80-6233-11d2-8cad-00a024580902"), ClassInterface(ClassInterfaceType.None)]
    internal class AMTimelineCompClass : IAMTimelineComp, IAMTimelineEffectable, AMTimelineComp, IAMTimelineObj, IAMTimelineTransable, IAMTimelineVirtualTrack
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ClearDirty();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EffectGetCount(ref int pCount);
        /// <summary>
        /// Effects are addressed by an int priority here and in EffectSwapPriorities, and by an int
        /// Which in GetEffect. Any range check happens inside the COM object, not in managed code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EffectInsBefore([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pFX, int priority);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EffectSwapPriorities(int PriorityA, int PriorityB);
        /// <summary>
        /// pStart and pStop are in-out, so the caller's values go in and may be replaced on return.
        /// Pass copies if the original values are still needed. FixTimes2 behaves the same way with
        /// doubles.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void FixTimes(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void FixTimes2(ref double pStart, ref double pStop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDirtyRange(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDirtyRange2(ref double pStart, ref double pStop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetEffect([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppFx, int Which);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetEmbedDepth(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetGenID(ref int pVal);
        /// <summary>
        /// The out parameter receives the AMTimelineGroup interface directly rather than an
        /// IAMTimelineObj, so no cast is needed to use group members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetGroupIBelongTo([MarshalAs(UnmanagedType.Interface)] out AMTimelineGroup ppGroup);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetLocked(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetMuted(ref int pVal);
        /// <summary>
        /// pInOut carries a time in and may be overwritten on return, so the same variable can be
        /// passed straight into the next call. GetNextTrans2 does the same with a double.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetNextTrans([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppTrans, ref long pInOut);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetNextTrans2([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppTrans, ref double pInOut);
        /// <summary>
        /// Takes the current virtual track and returns the next one through the out parameter. That
        /// value is null when the COM call yields a null pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetNextVTrack([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pVirtualTrack, [MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppNextVirtualTrack);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetCountOfType(ref int pVal, ref int pValWithComps, [ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] TimelineMajorType majortype);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetRecursiveLayerOfType([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppVirtualTrack, int WhichLayer, [ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] TimelineMajorType Type);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetRecursiveLayerOfTypeI([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppVirtualTrack, [Out, In] ref int pWhichLayer, [ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] TimelineMajorType Type);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetSubObjectLoaded(ref int pVal);
        /// <summary>
        /// ppResult is a ref interface parameter: the incoming reference is marshaled to COM, and
        /// the returned pointer replaces the caller's reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetTimelineNoRef([MarshalAs(UnmanagedType.Interface)] ref AMTimeline ppResult);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void TrackGetPriority(ref int pPriority);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void TransAdd([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pTrans);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void TransGetCount(ref int pCount);
        /// <summary>
        /// SearchDirection is a raw int with no enum, so the caller must supply the numeric code
        /// the COM object expects. GetTransAtTime2 differs only in taking the time as a double.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetTransAtTime([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppObj, long Time, int SearchDirection);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetTransAtTime2([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppObj, double Time, int SearchDirection);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetStartStop(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetStartStop2(ref double pStart, ref double pStop);
        /// <summary>
        /// The sub-object comes back as an object marshaled from IUnknown, and callers cast it to
        /// whichever COM interface they need. SetSubObject accepts any object that can be marshaled
        /// as IUnknown.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetSubObject();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetSubObjectGUID(ref Guid pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetSubObjectGUIDB();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetTimelineType([ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] ref TimelineMajorType pVal);
        /// <summary>
        /// A ref byte is marshaled as a pointer to one pinned byte. To exchange a buffer, the
        /// caller passes the first element of a large enough byte array together with the size
        /// variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetUserData(ref byte pData, ref int pSize);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetUserID(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetUserName();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetVTrack([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppVirtualTrack, int Which);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Remove();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RemoveAll();
        /// <summary>
        /// SetDirtyRange and SetDirtyRange2 take the range as two longs or two doubles by value. As
        /// with SetStartStop and SetStartStop2, nothing checks that Start precedes Stop.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetDirtyRange(long Start, long Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetDirtyRange2(double Start, double Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetLocked(int newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetMuted(int newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetStartStop(long Start, long Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetStartStop2(double Start, double Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSubObject([MarshalAs(UnmanagedType.IUnknown)] object newVal);
        /// <summary>
        /// The GUID can be given as a Guid struct here or as a BSTR through the B variant, in which
        /// case the COM object parses the string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSubObjectGUID(Guid newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSubObjectGUIDB([MarshalAs(UnmanagedType.BStr)] string newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetTimelineType([ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] TimelineMajorType newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetTrackDirty();
        /// <summary>
        /// The referenced byte travels as a pointer and Size goes by value beside it. Passing an
        /// array's first element makes the bytes after it reachable from the COM side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetUserData(ref byte pData, int Size);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetUserID(int newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetUserName([MarshalAs(UnmanagedType.BStr)] string newVal);
        /// <summary>
        /// The property setter travels as a COM interface both ways, and GetPropertySetter returns
        /// a wrapper or null depending on the pointer COM hands back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetPropertySetter([MarshalAs(UnmanagedType.Interface)] PropertySetter newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern PropertySetter GetPropertySetter();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void VTrackGetCount(ref int pVal);
        /// <summary>
        /// Virtual tracks are addressed by int priority, as the effect members are, and any range
        /// check on the priority happens inside the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void VTrackInsBefore([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pVirtualTrack, int priority);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void VTrackSwapPriorities(int VirtualTrackA, int VirtualTrackB);
    }
}
