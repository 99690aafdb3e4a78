/*
 * Declares a managed handle to a native audio mixer filter, created with new through COM and
 * driven through the DirectShow IBaseFilter interface. Its extern members forward state changes,
 * clock setup, pin lookup, graph joining and info queries to the native filter, and failures are
 * raised as exceptions.
 */
namespace DexterLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.CompilerServices;

    [ClassInterface(ClassInterfaceType.None), Guid("036A9790-C153-11D2-9EF7-006008039E37"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate)]
    internal class AudMixerClass : AudMixer, IBaseFilter
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetClassID(out Guid pClassID);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Stop();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Pause();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Run(long tStart);
        /// <summary>
        /// GetState waits at most dwMilliSecsTimeout milliseconds for the filter's state and writes
        /// it to the out value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetState([In] uint dwMilliSecsTimeout, out DexterLib.FilterState State);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetSyncSource([MarshalAs(UnmanagedType.Interface), In] IReferenceClock pClock);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetSyncSource([MarshalAs(UnmanagedType.Interface)] out IReferenceClock pClock);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EnumPins([MarshalAs(UnmanagedType.Interface)] out IEnumPins ppEnum);
        /// <summary>
        /// The pin id is sent as a null-terminated wide string, and the found pin comes back as a
        /// new interface wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FindPin([In, MarshalAs(UnmanagedType.LPWStr)] string Id, [MarshalAs(UnmanagedType.Interface)] out IPin ppPin);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void QueryFilterInfo(out DexterLib.FilterInfo pInfo);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void JoinFilterGraph([In, MarshalAs(UnmanagedType.Interface)] IFilterGraph pGraph, [In, MarshalAs(UnmanagedType.LPWStr)] string pName);
        /// <summary>
        /// The returned wide string is copied into a managed string, and the marshaller frees the
        /// native buffer with CoTaskMemFree.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void QueryVendorInfo([MarshalAs(UnmanagedType.LPWStr)] out string pVendorInfo);
    }
}
