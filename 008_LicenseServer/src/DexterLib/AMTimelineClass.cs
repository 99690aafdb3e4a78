/*
 * Declares a managed wrapper for a COM timeline object so that managed code can create it and call
 * its methods directly. Every member is an extern stub that the runtime forwards to the COM
 * object, so no logic runs in managed code, and a failing HRESULT comes back as an exception.
 * Timeline nodes come back as IAMTimelineObj references. Groups are handed in through AddGroup and
 * taken out through RemGroupFromList or ClearAllGroups. The IPersistStream members write the
 * object's state to an IStream and read it back.
 */
namespace DexterLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Because of ComImport and the Guid, new AMTimelineClass() asks COM to create the object
    /// registered under that class ID and returns a runtime callable wrapper. If no such class is
    /// registered, creation throws instead of returning.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("78530b75-61f9-11d2-8cad-00a024580902")]
    internal class AMTimelineClass : IAMSetErrorLog, IAMTimeline, AMTimeline, IPersistStream
    {
        /// <summary>
        /// The new node is returned through the out parameter as a wrapper around the COM pointer.
        /// ComAliasName only records the type-library name of the enum and does not change how Type
        /// is marshaled.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CreateEmptyNode([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppObj, [ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] TimelineMajorType Type);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AddGroup([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pGroup);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ClearAllGroups();
        /// <summary>
        /// Results come back through ref int rather than out, so the caller must initialize the
        /// variable before the call, and the COM side overwrites it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EffectsEnabled(ref int pfEnabled);
        /// <summary>
        /// The flag is a plain int passed by value, and only the COM object interprets its value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EnableEffects(int fEnabled);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EnableTransitions(int fEnabled);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetClassID(out Guid pClassID);
        /// <summary>
        /// Group selects where to count, and pVal and pValWithComps return two separate counts for
        /// the same majortype, both through initialized ref ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetCountOfType(int Group, ref int pVal, ref int pValWithComps, [ComAliasName("DexterLib.TIMELINE_MAJOR_TYPE")] TimelineMajorType majortype);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDefaultEffect(ref Guid pGuid);
        /// <summary>
        /// The returned BSTR is converted to a managed string, and the marshaler frees the native
        /// copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDefaultEffectB();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDefaultFPS(ref double pFPS);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDefaultTransition(ref Guid pGuid);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDefaultTransitionB();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDirtyRange(ref long pStart, ref long pStop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDuration(ref long pDuration);
        /// <summary>
        /// GetDuration and GetDuration2 differ only in whether the duration comes back as a long or
        /// as a double.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDuration2(ref double pDuration);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetGroup([MarshalAs(UnmanagedType.Interface)] out IAMTimelineObj ppGroup, int WhichGroup);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetGroupCount(ref int pCount);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetInsertMode(ref int pMode);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetSizeMax(out LargeSizeValue pcbSize);
        /// <summary>
        /// The two IsDirty overloads coexist because each binds to the interface method with the
        /// matching signature. The parameterless one matches IPersistStream, and the ref int one
        /// matches one of the other listed interfaces.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void IsDirty();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void IsDirty(ref int pDirty);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Load([MarshalAs(UnmanagedType.Interface), In] IStream pstm);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RemGroupFromList([MarshalAs(UnmanagedType.Interface)] IAMTimelineObj pGroup);
        /// <summary>
        /// Load and Save take the IStream as an [In] interface, so the stream is passed to COM and
        /// not marshaled back. fClearDirty is passed as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Save([MarshalAs(UnmanagedType.Interface), In] IStream pstm, [In] int fClearDirty);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetDefaultEffect(ref Guid pGuid);
        /// <summary>
        /// The string is marshaled as a BSTR that exists for the call, and the marshaler releases
        /// it afterward.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetDefaultEffectB([MarshalAs(UnmanagedType.BStr)] string pGuid);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetDefaultFPS(double FPS);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetDefaultTransition(ref Guid pGuid);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetDefaultTransitionB([MarshalAs(UnmanagedType.BStr)] string pGuid);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetInsertMode(int Mode);
        /// <summary>
        /// Start and Stop are passed by value, and nothing on the managed side checks their order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetInterestRange(long Start, long Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void TransitionsEnabled(ref int pfEnabled);
        /// <summary>
        /// pOverride may be any object that can be marshaled as the MediaLocator COM interface.
        /// NotifyEventHandle is carried in a 32-bit int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ValidateSourceNames(int ValidateFlags, [MarshalAs(UnmanagedType.Interface)] MediaLocator pOverride, [ComAliasName("DexterLib.LONG_PTR")] int NotifyEventHandle);
    }
}
