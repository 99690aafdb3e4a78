namespace DexterLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// The attributes match AMTimelineObjClass apart from the GUID. Every member of the four
    /// interfaces is declared again here because a non-abstract class must implement all members of
    /// the interfaces it lists.
    /// </summary>
    [ComImport, ClassInterface((short) 0), TypeLibType((short) 2), Guid("78530B7A-61F9-11D2-8CAD-00A024580902")]
    internal class AMTimelineSrcClass : AMTimelineSrc, IAMTimelineEffectable, IAMTimelineObj, IAMTimelineSplittable, IAMTimelineSrc
    {
        /// <summary>
        /// Reads the media start/stop pair into the caller's initialised ref variables. This pair
        /// is separate from the one GetStartStop returns and has its own setter, fixer and double
        /// variants below.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetMediaTimes(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetMediaTimes2(ref double pStart, ref double pStop);
        /// <summary>
        /// Changes only the stop value, taken directly rather than by ref; ModifyStopTime2 takes it
        /// as double.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ModifyStopTime(long Stop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ModifyStopTime2(double Stop);
        /// <summary>
        /// Like FixTimes, the ref pair is both input and output, so the caller's media start and
        /// stop may be replaced in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FixMediaTimes(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FixMediaTimes2(ref double pStart, ref double pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetMediaTimes(long Start, long Stop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetMediaTimes2(double Start, double Stop);
        /// <summary>
        /// The length setter takes its value directly, while GetMediaLength writes into a ref
        /// variable the caller must initialise first. The double variants follow the same pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetMediaLength(long Length);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetMediaLength2(double Length);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetMediaLength(ref long pLength);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetMediaLength2(ref double pLength);
        /// <summary>
        /// The media name crosses the boundary as a BSTR in both directions and arrives as an
        /// ordinary managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetMediaName();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetMediaName([MarshalAs(UnmanagedType.BStr)] string newVal);
        /// <summary>
        /// The neighbour is typed as IAMTimelineObj, which both this class and AMTimelineObjClass
        /// implement, so an instance of either can be passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SpliceWithNext([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pNext);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetStreamNumber(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetStreamNumber(int Val);
        /// <summary>
        /// The result comes back through an int ref rather than a bool return, like the other flag
        /// getters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void IsNormalRate(ref int pVal);
        /// <summary>
        /// The frame rate is exchanged as double, while the stretch mode below is a plain int whose
        /// values are defined by the native object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetDefaultFPS(ref double pFPS);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetDefaultFPS(double FPS);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetStretchMode(ref int pnStretchMode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetStretchMode(int nStretchMode);
        /// <summary>
        /// From here through GetEmbedDepth the members repeat the IAMTimelineObj set from
        /// AMTimelineObjClass with the same passing rules: ref pairs for reads, plain values for
        /// writes, BSTR strings, and an IUnknown sub-object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetStartStop(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetStartStop2(ref double pStart, ref double pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FixTimes(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FixTimes2(ref double pStart, ref double pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetStartStop(long Start, long Stop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetStartStop2(double Start, double Stop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern PropertySetter GetPropertySetter();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetPropertySetter([MarshalAs(UnmanagedType.Interface)] PropertySetter newVal);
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
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetTimelineType([ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] ref TimelineMajorType pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetTimelineType([ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] TimelineMajorType newVal);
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
        /// As in AMTimelineObjClass, pData is a ref to one byte that is marshalled as a pointer.
        /// Pass the first element of an array large enough for the stated byte count.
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
        /// ppResult must be assigned before the call because it is ref, unlike the out parameter of
        /// GetGroupIBelongTo.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetTimelineNoRef([MarshalAs(UnmanagedType.Interface)] ref AMTimeline ppResult);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetGroupIBelongTo([MarshalAs(UnmanagedType.Interface)] out AMTimelineGroup ppGroup);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetEmbedDepth(ref int pVal);
        /// <summary>
        /// Effects are addressed by int priority. EffectInsBefore places pFX at the given priority,
        /// and EffectSwapPriorities exchanges the effects at two priorities. EffectGetCount writes
        /// its count into a ref int, and GetEffect returns the effect picked by Which through an
        /// out parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EffectInsBefore([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pFX, int priority);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EffectSwapPriorities(int PriorityA, int PriorityB);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EffectGetCount(ref int pCount);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetEffect([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppFx, int Which);
        /// <summary>
        /// SplitAt takes the split time as long and SplitAt2 as double, matching the two time
        /// representations used throughout the class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SplitAt(long Time);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SplitAt2(double Time);
    }
}
