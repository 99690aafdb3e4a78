namespace DexterLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// ClassInterface value 0 is ClassInterfaceType.None, so no class interface is generated and
    /// callers work through the listed interfaces. TypeLibType value 2 is
    /// TypeLibTypeFlags.FCanCreate, marking the class as creatable. No method uses PreserveSig, so
    /// a failing native call surfaces as an exception rather than a returned code.
    /// </summary>
    [ComImport, TypeLibType((short) 2), Guid("78530B78-61F9-11D2-8CAD-00A024580902"), ClassInterface((short) 0)]
    internal class AMTimelineObjClass : AMTimelineObj, IAMTimelineObj
    {
        /// <summary>
        /// Both arguments are ref, so the caller must initialise them before the call; afterwards
        /// they hold the values the native object wrote.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetStartStop(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetStartStop2(ref double pStart, ref double pStop);
        /// <summary>
        /// The same ref pair is both input and output, so the caller's start and stop may be
        /// overwritten in place; pass copies if the originals are still needed.
        /// </summary>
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
        /// <summary>
        /// The sub-object is marshalled as a bare IUnknown, so the caller must cast the result to
        /// the interface it needs. The GUID setters and getters below take the same identifier
        /// either as a Guid or, in the B variants, as a BSTR string.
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
        /// <summary>
        /// Flags such as loaded, muted and locked are passed as int rather than bool; the meaning
        /// of each value comes from the native object.
        /// </summary>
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
        /// pData is a ref to a single byte, which is marshalled as a pointer. To move a block, pass
        /// a reference to the first element of an array that holds at least the number of bytes
        /// given by pSize, or by Size for SetUserData. pSize is ref, so it can carry a count both
        /// in and out.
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
        /// ppResult is ref, so the variable must be assigned (null is allowed) before the call;
        /// GetGroupIBelongTo uses out, so its variable needs no prior value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetTimelineNoRef([MarshalAs(UnmanagedType.Interface)] ref AMTimeline ppResult);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetGroupIBelongTo([MarshalAs(UnmanagedType.Interface)] out AMTimelineGroup ppGroup);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetEmbedDepth(ref int pVal);
    }
}
