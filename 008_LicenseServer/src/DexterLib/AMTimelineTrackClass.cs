/*
 * Declares a managed handle to a native timeline track object, so C# code can create one with new
 * and call it through the COM interfaces it lists. Every member is an extern InternalCall with no
 * managed body, and the runtime's COM interop forwards each call to the native object. None of the
 * members uses PreserveSig, so a failing HRESULT is raised as an exception instead of being
 * returned. Results come back through out and ref parameters rather than return values. Most
 * timing members come in pairs, a long form and a double form suffixed 2, which differ only in the
 * type of their time arguments.
 */
namespace DexterLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// ComImport together with this Guid makes new AMTimelineTrackClass() ask COM to create the
    /// object registered under that class id, and ClassInterfaceType.None means no class interface
    /// is generated, so callers reach members through the listed interfaces.
    /// </summary>
    [Guid("8F6C3C50-897B-11D2-8CFB-00A0C9441E20"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport, ClassInterface(ClassInterfaceType.None)]
    internal class AMTimelineTrackClass : AMTimelineTrack, IAMTimelineEffectable, IAMTimelineObj, IAMTimelineSplittable, IAMTimelineTrack, IAMTimelineTransable, IAMTimelineVirtualTrack
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SrcAdd([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pSource);
        /// <summary>
        /// pInOut is passed by reference, so a time goes in and the native side can rewrite it;
        /// feeding the returned value into the next call carries the search forward along the
        /// track, while ppSrc is out and yields a new wrapper each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetNextSrc([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppSrc, ref long pInOut);
        /// <summary>
        /// In DirectShow Editing Services the long times are 100-nanosecond reference-time units
        /// and the double times are seconds, so 1.5 in this form corresponds to 15,000,000 in the
        /// long form.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetNextSrc2([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppSrc, ref double pInOut);
        /// <summary>
        /// Start and MoveBy share one unit, so shifting content by two seconds from the one-second
        /// mark is MoveEverythingBy(10000000, 20000000) or MoveEverythingBy2(1.0, 2.0).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void MoveEverythingBy(long Start, long MoveBy);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void MoveEverythingBy2(double Start, double MoveBy);
        /// <summary>
        /// Counts and flags such as this one and AreYouBlank come back through a ref int, so the
        /// caller must declare and assign the variable before the call, as C# requires for ref
        /// arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetSourcesCount(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AreYouBlank(ref int pVal);
        /// <summary>
        /// SearchDirection is a plain int with no managed-side check, so whatever value is passed
        /// reaches the native call unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetSrcAtTime([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppSrc, long Time, int SearchDirection);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetSrcAtTime2([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppSrc, double Time, int SearchDirection);
        /// <summary>
        /// InsertSpace and ZeroBetween take a start and an end bound in the same unit as the
        /// overload used, long or double.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertSpace(long rtStart, long rtEnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertSpace2(double rtStart, double rtEnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ZeroBetween(long rtStart, long rtEnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ZeroBetween2(double rtStart, double rtEnd);
        /// <summary>
        /// Unlike GetNextSrc, this walks by object rather than by time: pLast goes in and ppNext
        /// comes out, so a loop passes back the previous result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetNextSrcEx([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pLast, [MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppNext);
        /// <summary>
        /// Both bounds are written by the native call; they are ref rather than out, so they still
        /// need initial values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetStartStop(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetStartStop2(ref double pStart, ref double pStop);
        /// <summary>
        /// FixTimes passes both times in and receives them back, possibly changed, in the same
        /// variables.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FixTimes(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FixTimes2(ref double pStart, ref double pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetStartStop(long Start, long Stop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetStartStop2(double Start, double Stop);
        /// <summary>
        /// PropertySetter crosses in both directions as a COM interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern PropertySetter GetPropertySetter();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetPropertySetter([MarshalAs(UnmanagedType.Interface)] PropertySetter newVal);
        /// <summary>
        /// The sub-object travels as a bare IUnknown, so managed code sees it as object and must
        /// cast it to an interface to use it; SetSubObjectGUID and SetSubObjectGUIDB take the same
        /// class id either as a Guid struct or as a BSTR string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetSubObject();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetSubObject([MarshalAs(UnmanagedType.IUnknown)] object newVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetSubObjectGUID(Guid newVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetSubObjectGUIDB([MarshalAs(UnmanagedType.BStr)] string newVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetSubObjectGUID(ref Guid pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetSubObjectGUIDB();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetSubObjectLoaded(ref int pVal);
        /// <summary>
        /// ComAliasName only records the type-library name of the enum; the TimelineMajorType value
        /// itself is marshalled as its underlying integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetTimelineType([ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] ref DexterLib.TimelineMajorType pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetTimelineType([ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] DexterLib.TimelineMajorType newVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetUserID(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetUserID(int newVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetGenID(ref int pVal);
        /// <summary>
        /// Strings here are marshalled as BSTRs; for a returned BSTR the marshaller copies it into
        /// a managed string and frees the native copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetUserName();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetUserName([MarshalAs(UnmanagedType.BStr)] string newVal);
        /// <summary>
        /// The ref byte parameter lets the caller pass ref buffer[0], so the native side receives a
        /// pointer to the start of the array; for a 16-byte array the call passes ref data[0] with
        /// a size of 16, and the array must be at least as long as the size given.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetUserData(ref byte pData, ref int pSize);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetUserData(ref byte pData, int Size);
        /// <summary>
        /// Muted and locked states are exchanged as int values, not as bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetMuted(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetMuted(int newVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetLocked(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetLocked(int newVal);
        /// <summary>
        /// Dirty ranges use the same long and double pairing as the other timing members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetDirtyRange(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetDirtyRange2(ref double pStart, ref double pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetDirtyRange(long Start, long Stop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetDirtyRange2(double Start, double Stop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ClearDirty();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Remove();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveAll();
        /// <summary>
        /// The timeline comes back through ref rather than out, unlike GetGroupIBelongTo below, so
        /// the variable must be assigned (null is enough) before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetTimelineNoRef([MarshalAs(UnmanagedType.Interface)] ref AMTimeline ppResult);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetGroupIBelongTo([MarshalAs(UnmanagedType.Interface)] out AMTimelineGroup ppGroup);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetEmbedDepth(ref int pVal);
        /// <summary>
        /// Effect priorities are plain int values, passed to the native side without any
        /// managed-side range check.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EffectInsBefore([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pFX, int priority);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EffectSwapPriorities(int PriorityA, int PriorityB);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EffectGetCount(ref int pCount);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetEffect([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppFx, int Which);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void TransAdd([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pTrans);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void TransGetCount(ref int pCount);
        /// <summary>
        /// Transitions are walked with the same in/out time cursor that GetNextSrc uses for
        /// sources.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetNextTrans([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppTrans, ref long pInOut);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetNextTrans2([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppTrans, ref double pInOut);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetTransAtTime([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppObj, long Time, int SearchDirection);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetTransAtTime2([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppObj, double Time, int SearchDirection);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void TrackGetPriority(ref int pPriority);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetTrackDirty();
        /// <summary>
        /// The split time is given in the long unit here and in the double unit in SplitAt2.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SplitAt(long Time);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SplitAt2(double Time);
    }
}
