/*
 * Declares a managed handle to a native timeline transition object, created with new through COM
 * and used through the interfaces it lists. Each member is an extern InternalCall stub that the
 * runtime forwards to the native object. None of them uses PreserveSig, so a failing HRESULT is
 * raised as an exception. The transition's own settings sit beside the generic timeline-object
 * members it shares with the track wrapper: the cut point, swapped inputs and cuts-only mode.
 * Timing members again come in long and double pairs.
 */
namespace DexterLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// ComImport with this Guid lets new AMTimelineTransClass() create the object through COM, and
    /// ClassInterfaceType.None leaves the listed interfaces as the only way to reach its members.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("74D2EC81-6233-11D2-8CAD-00A024580902"), ClassInterface(ClassInterfaceType.None), ComImport]
    internal class AMTimelineTransClass : AMTimelineTrans, IAMTimelineObj, IAMTimelineSplittable, IAMTimelineTrans
    {
        /// <summary>
        /// The cut point is written into a ref long, so the variable must be assigned before the
        /// call even though only its output matters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetCutPoint(ref long pTLTime);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetCutPoint2(ref double pTLTime);
        /// <summary>
        /// The long form takes 100-nanosecond units and SetCutPoint2 takes seconds, so 0.25 in the
        /// double form matches 2,500,000 in the long form.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetCutPoint(long TLTime);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetCutPoint2(double TLTime);
        /// <summary>
        /// The swap and cuts-only flags are exchanged as int; the setters name their argument pVal
        /// but take it by value, so nothing is written back to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetSwapInputs(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetSwapInputs(int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetCutsOnly(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetCutsOnly(int pVal);
        /// <summary>
        /// One call reads both bounds into two ref variables, which must be assigned beforehand.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetStartStop(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetStartStop2(ref double pStart, ref double pStop);
        /// <summary>
        /// Both times go in and come back, possibly changed, in the same variables.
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
        /// The property setter crosses as a COM interface pointer, both when read and when written.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern PropertySetter GetPropertySetter();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetPropertySetter([MarshalAs(UnmanagedType.Interface)] PropertySetter newVal);
        /// <summary>
        /// The sub-object is marshalled as IUnknown and seen as object, so it must be cast to an
        /// interface before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetSubObject();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetSubObject([MarshalAs(UnmanagedType.IUnknown)] object newVal);
        /// <summary>
        /// The class id can be set either as a Guid struct or as a BSTR string.
        /// </summary>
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
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetUserName();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetUserName([MarshalAs(UnmanagedType.BStr)] string newVal);
        /// <summary>
        /// Passing ref buffer[0] hands the native side a pointer to the array start; the size
        /// argument gives the byte count, which the array must cover.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetUserData(ref byte pData, ref int pSize);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetUserData(ref byte pData, int Size);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetMuted(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetMuted(int newVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetLocked(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetLocked(int newVal);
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
        /// The result is taken by ref, not out, so the variable must hold a value (null is enough)
        /// before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetTimelineNoRef([MarshalAs(UnmanagedType.Interface)] ref AMTimeline ppResult);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetGroupIBelongTo([MarshalAs(UnmanagedType.Interface)] out AMTimelineGroup ppGroup);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetEmbedDepth(ref int pVal);
        /// <summary>
        /// SplitAt takes the time in the long unit and SplitAt2 takes it in seconds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SplitAt(long Time);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SplitAt2(double Time);
    }
}
