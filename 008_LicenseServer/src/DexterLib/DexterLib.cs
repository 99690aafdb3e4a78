/*
 * Declares managed views of COM types so C# code can create a filter and a timeline editing
 * library's objects and call them directly. The two classes are creatable COM classes whose extern
 * members the runtime routes to the underlying COM object. The interfaces describe vtables slot by
 * slot. A timeline creates nodes and hands them out as IAMTimelineObj; casting the same reference
 * to IAMTimelineGroup, IAMTimelineComp, IAMTimelineEffectable or IAMTimelineSplittable makes the
 * runtime call QueryInterface for that view. No method sets PreserveSig, so a failing HRESULT
 * reaches the caller as an exception and success codes other than S_OK are discarded. Warning 1591
 * about missing XML documentation comments is turned off here and restored after the namespace.
 */
#pragma warning disable 1591

namespace DexterLib
{
    /// <summary>
    /// A creatable COM class. TypeLibType flag 2 is FCanCreate and ClassInterface 0 is None, so no
    /// class interface is generated and callers reach the object only through ColorSource and
    /// IBaseFilter. Writing new ColorSourceClass() asks COM to create the object registered under
    /// the Guid above. If that class is not registered on the machine, the constructor throws a
    /// COMException.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.GuidAttribute("0CFDD070-581A-11D2-9EE6-006008039E37")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
    internal class ColorSourceClass : DexterLib.ColorSource, DexterLib.IBaseFilter
    {
        
        /// <summary>
        /// Returns the object's class identifier through an out Guid, so whatever the caller's
        /// variable held before the call is ignored.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetClassID(out System.Guid pClassID);

        
        /// <summary>
        /// Stop, Pause and Run move the filter between the states that GetState reports. Each is a
        /// separate COM call, so a failure in one leaves the filter in whatever state that call
        /// reached.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Stop();

        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Pause();

        
        /// <summary>
        /// tStart is a reference-clock time as a long in 100-nanosecond units, so one second is
        /// 10,000,000.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Run(long tStart);

        
        /// <summary>
        /// Waits up to dwMilliSecsTimeout milliseconds for the state to settle and writes it to
        /// State. A filter still changing state reports that through a success code, which the void
        /// signature drops, so the value read may describe a transition that has not finished.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetState([global::System.Runtime.InteropServices.InAttribute()] uint dwMilliSecsTimeout, out DexterLib.FilterState State);

        
        /// <summary>
        /// The clock travels as a COM interface pointer. A null reference is sent as a null
        /// pointer.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetSyncSource([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] DexterLib.IReferenceClock pClock);

        
        /// <summary>
        /// The returned pointer is wrapped in a runtime callable wrapper, or comes back as null
        /// when the filter holds no clock.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetSyncSource([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out DexterLib.IReferenceClock pClock);

        
        /// <summary>
        /// Gives an enumerator over the filter's pins. Use FindPin instead to go straight to one
        /// pin by its identifier.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnumPins([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out DexterLib.IEnumPins ppEnum);

        
        /// <summary>
        /// Id is sent as LPWStr, a null-terminated UTF-16 string. If no pin matches, the failing
        /// HRESULT is thrown as an exception rather than ppPin being left null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void FindPin([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] string Id, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out DexterLib.IPin ppPin);

        
        /// <summary>
        /// FilterInfo comes back through out, so the struct need not be initialised before the
        /// call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void QueryFilterInfo(out DexterLib.FilterInfo pInfo);

        
        /// <summary>
        /// The filter graph calls this when the filter joins it, passing the graph and the name,
        /// and passes a null graph when the filter leaves. Both arguments are In only.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void JoinFilterGraph([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] DexterLib.IFilterGraph pGraph, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pName);

        
        /// <summary>
        /// The vendor text comes back as an LPWStr and is turned into a .NET string. A filter with
        /// no vendor text returns a failing HRESULT, which surfaces as an exception.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void QueryVendorInfo([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] out string pVendorInfo);
    }
    
    
    /// <summary>
    /// A second creatable COM class with no generated class interface. Callers use it through
    /// DxtJpeg and IDxtJpeg, plus the two members declared below.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.GuidAttribute("DE75D012-7A65-11D2-8CEA-00A0C9441E20")]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    internal class DxtJpegClass : DexterLib.DxtJpeg, DexterLib.IDxtJpeg
    {

        /// <summary>
        /// DispId sets the dispatch identifier that a late-bound IDispatch call uses for this
        /// method. It must match the number the COM class publishes, or dispatch-based calls reach
        /// a different member.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030016)]
        public virtual extern void ApplyChanges();

        /// <summary>
        /// Uses the dispatch identifier one above ApplyChanges. Neither method takes arguments, so
        /// the settings they act on live inside the COM object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030017)]
        public virtual extern void LoadDefSettings();
    }
    
    /// <summary>
    /// InterfaceType 1 is InterfaceIsIUnknown. The runtime calls the methods of this interface, and
    /// of every interface below, by vtable slot in declaration order after the three IUnknown
    /// slots. Reordering, inserting or removing a member therefore shifts every later call onto the
    /// wrong native method.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(1)))]
    [global::System.Runtime.InteropServices.Guid("E43E73A2-0EFA-11D3-9601-00A0C9441E20")]
    internal interface IAMErrorLog
    {
        
        /// <summary>
        /// pErrorString travels as a BSTR, and pExtraInfo as a VARIANT (UnmanagedType.Struct on an
        /// object) passed by pointer. Severity, ErrorCode and hresult are plain ints, so an HRESULT
        /// constant above int.MaxValue, such as 0x80004005, needs unchecked((int)0x80004005) to
        /// compile.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LogError(int Severity, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string pErrorString, int ErrorCode, int hresult, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object pExtraInfo);
    }
    
    /// <summary>
    /// The root timeline interface. It creates nodes, keeps the list of groups, and holds
    /// timeline-wide defaults for frame rate, transitions and effects.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(1)))]
    [global::System.Runtime.InteropServices.Guid("78530B74-61F9-11D2-8CAD-00A024580902")]
    internal interface IAMTimeline
    {
        
        /// <summary>
        /// Creates a node of the requested major type and returns it as IAMTimelineObj. The node is
        /// not yet placed anywhere in the timeline; a group node joins the timeline only when it is
        /// passed to AddGroup.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateEmptyNode([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out DexterLib.IAMTimelineObj ppObj, [global::System.Runtime.InteropServices.ComAliasNameAttribute("DexterLib.TIMELINE_MAJOR_TYPE")] DexterLib.TimelineMajorType Type);
        
        /// <summary>
        /// Takes the IAMTimelineObj produced by CreateEmptyNode, so the order is create first, then
        /// add.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddGroup([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] DexterLib.IAMTimelineObj pGroup);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemGroupFromList([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] DexterLib.IAMTimelineObj pGroup);
        
        /// <summary>
        /// Fetches a group by index. Read GetGroupCount first and request only indexes below that
        /// count; an index the object rejects comes back as an exception.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetGroup([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out DexterLib.IAMTimelineObj ppGroup, int WhichGroup);
        
        /// <summary>
        /// pCount is ref, not out, so C# requires it to be assigned before the call, for example
        /// int count = 0; GetGroupCount(ref count); the timeline then overwrites it. Most getters
        /// in these interfaces follow the same ref pattern.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetGroupCount(ref int pCount);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearAllGroups();
        
        /// <summary>
        /// The mode is a raw int in both GetInsertMode and SetInsertMode. What each value means is
        /// defined by the COM object, not here.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetInsertMode(ref int pMode);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetInsertMode(int Mode);
        
        /// <summary>
        /// fEnabled is an int flag, not a bool: 0 turns transitions off and any nonzero value turns
        /// them on. TransitionsEnabled reports the flag the same way.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableTransitions(int fEnabled);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void TransitionsEnabled(ref int pfEnabled);
        
        /// <summary>
        /// Works like EnableTransitions, but for effects. EffectsEnabled returns the int flag.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableEffects(int fEnabled);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EffectsEnabled(ref int pfEnabled);
        
        /// <summary>
        /// Start and Stop are long times in 100-nanosecond units. A range from 2 s to 5 s is passed
        /// as 20,000,000 and 50,000,000.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetInterestRange(long Start, long Stop);
        
        /// <summary>
        /// GetDuration gives the length as a long in 100-nanosecond units. GetDuration2 gives the
        /// same length as a double in seconds. A 3-second timeline reads 30,000,000 from the first
        /// and 3.0 from the second.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDuration(ref long pDuration);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDuration2(ref double pDuration);
        
        /// <summary>
        /// The frame rate is a double, so fractional rates such as 29.97 can be set.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefaultFPS(double FPS);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultFPS(ref double pFPS);
        
        /// <summary>
        /// Writes an int flag into pDirty. GetDirtyRange then reports the changed span as a start
        /// and stop pair in long time units.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsDirty(ref int pDirty);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDirtyRange(ref long pStart, ref long pStop);
        
        /// <summary>
        /// Counts objects of the given major type within group number Group and writes two counts,
        /// one into pVal and one into pValWithComps. Both must be assigned before the call because
        /// they are ref.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCountOfType(int Group, ref int pVal, ref int pValWithComps, [global::System.Runtime.InteropServices.ComAliasNameAttribute("DexterLib.TIMELINE_MAJOR_TYPE")] DexterLib.TimelineMajorType majortype);
        
        /// <summary>
        /// ValidateFlags and NotifyEventHandle are plain ints, and pOverride is a media locator
        /// passed as an interface pointer; null sends a null pointer.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ValidateSourceNames(int ValidateFlags, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] DexterLib.MediaLocator pOverride, [global::System.Runtime.InteropServices.ComAliasNameAttribute("DexterLib.LONG_PTR")] int NotifyEventHandle);
        
        /// <summary>
        /// The Guid is passed by ref, which sends a pointer to the caller's variable. The
        /// B-suffixed variants below carry the same identifier as BSTR text instead.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefaultTransition(ref System.Guid pGuid);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultTransition(ref System.Guid pGuid);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefaultEffect(ref System.Guid pGuid);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultEffect(ref System.Guid pGuid);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefaultTransitionB([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string pGuid);
        
        /// <summary>
        /// The BSTR is the method's return value. The marshaler converts it to a .NET string and
        /// frees the native copy.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDefaultTransitionB();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefaultEffectB([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string pGuid);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDefaultEffectB();
    }
    
    /// <summary>
    /// A composition view of a timeline node. It keeps virtual tracks ordered by priority and is
    /// reached by casting a node obtained from the same timeline.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(1)))]
    [global::System.Runtime.InteropServices.Guid("EAE58536-622E-11D2-8CAD-00A024580902")]
    internal interface IAMTimelineComp
    {
        
        /// <summary>
        /// Inserts pVirtualTrack into this composition at the slot given by priority.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void VTrackInsBefore([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] DexterLib.IAMTimelineObj pVirtualTrack, int priority);
        
        /// <summary>
        /// Exchanges the places of two virtual tracks, each named by its current priority.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void VTrackSwapPriorities(int VirtualTrackA, int VirtualTrackB);
        
        /// <summary>
        /// VTrackGetCount and GetVTrack form a count-and-index pair. Read the count, then request
        /// each index below it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void VTrackGetCount(ref int pVal);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetVTrack([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out DexterLib.IAMTimelineObj ppVirtualTrack, int Which);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCountOfType(ref int pVal, ref int pValWithComps, [global::System.Runtime.InteropServices.ComAliasNameAttribute("DexterLib.TIMELINE_MAJOR_TYPE")] DexterLib.TimelineMajorType majortype);
        
        /// <summary>
        /// Returns the layer numbered WhichLayer among layers of Type, searched through nested
        /// compositions rather than only direct children.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetRecursiveLayerOfType([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out DexterLib.IAMTimelineObj ppVirtualTrack, int WhichLayer, [global::System.Runtime.InteropServices.ComAliasNameAttribute("DexterLib.TIMELINE_MAJOR_TYPE")] DexterLib.TimelineMajorType Type);
        
        /// <summary>
        /// pWhichLayer is both In and Out. The caller's value is sent, and the object writes a
        /// value back into the same variable, so set it before the call and read it again after.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetRecursiveLayerOfTypeI([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out DexterLib.IAMTimelineObj ppVirtualTrack, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int pWhichLayer, [global::System.Runtime.InteropServices.ComAliasNameAttribute("DexterLib.TIMELINE_MAJOR_TYPE")] DexterLib.TimelineMajorType Type);
        
        /// <summary>
        /// Walks tracks one step at a time: pass a track and receive the one after it in
        /// ppNextVirtualTrack.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetNextVTrack([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] DexterLib.IAMTimelineObj pVirtualTrack, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out DexterLib.IAMTimelineObj ppNextVirtualTrack);
    }
    
    /// <summary>
    /// A single-method view of an effect node. The priority it reports is the position
    /// EffectSwapPriorities and EffectInsBefore work with.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(1)))]
    [global::System.Runtime.InteropServices.Guid("BCE0C264-622D-11D2-8CAD-00A024580902")]
    internal interface IAMTimelineEffect
    {
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EffectGetPriority(ref int pVal);
    }
    
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(1)))]
    [global::System.Runtime.InteropServices.Guid("EAE58537-622E-11D2-8CAD-00A024580902")]
    internal interface IAMTimelineEffectable
    {
        
        /// <summary>
        /// Places pFX, a timeline node, into this object's effect list at the slot given by
        /// priority.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EffectInsBefore([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] DexterLib.IAMTimelineObj pFX, int priority);
        
        /// <summary>
        /// Swaps two effects named by their current priorities. Any stored priority values are out
        /// of date after the call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EffectSwapPriorities(int PriorityA, int PriorityB);
        
        /// <summary>
        /// EffectGetCount and GetEffect form a count-and-index pair, like the group and
        /// virtual-track pairs above.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EffectGetCount(ref int pCount);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetEffect([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out DexterLib.IAMTimelineObj ppFx, int Which);
    }
    
    /// <summary>
    /// Group-level settings: output media type, frame rate, name, preview mode, output buffering
    /// and recompression format. GetSmartRecompressFormat below takes a bare IntPtr rather than a
    /// typed argument.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(1)))]
    [global::System.Runtime.InteropServices.Guid("9EED4F00-B8A6-11D2-8023-00C0DF10D434")]
    [global::System.Runtime.InteropServices.ComConversionLoss()]
    internal interface IAMTimelineGroup
    {
        
        /// <summary>
        /// The timeline is passed as AMTimeline rather than IAMTimeline, and GetTimeline returns it
        /// the same way.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetTimeline([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] DexterLib.AMTimeline pTimeline);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetTimeline([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out DexterLib.AMTimeline ppTimeline);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetPriority(ref int pPriority);
        
        /// <summary>
        /// The AmMediaType comes back by value through out. In DirectShow, the format block a
        /// returned media type points to is allocated for the caller, who must free it after use.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMediaType(out DexterLib.AmMediaType __MIDL_0043);
        
        /// <summary>
        /// Sent as an In ref, so a pointer to the caller's struct goes across. Fill the struct in,
        /// including its format block, before the call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMediaType([global::System.Runtime.InteropServices.InAttribute()] ref DexterLib.AmMediaType __MIDL_0044);
        
        /// <summary>
        /// The frame rate is a double. At 25 fps each frame lasts 10,000,000 / 25 = 400,000 units
        /// of 100 ns in the long time values.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetOutputFPS(double FPS);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOutputFPS(ref double pFPS);
        
        /// <summary>
        /// The group name travels as a BSTR in both directions; GetGroupName returns it as the
        /// method result.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetGroupName([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string pGroupName);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetGroupName();
        
        /// <summary>
        /// Preview mode is an int flag: 0 off, nonzero on. GetPreviewMode returns it through a ref
        /// int.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetPreviewMode(int fPreview);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetPreviewMode(ref int pfPreview);
        
        /// <summary>
        /// Takes a plain int in place of the AmMediaType struct. The values it accepts are set by
        /// the COM object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMediaTypeForVB([global::System.Runtime.InteropServices.InAttribute()] int Val);
        
        /// <summary>
        /// Uses out, so unlike the ref getters no starting value is needed. SetOutputBuffering
        /// sends the value back the other way.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOutputBuffering(out int pnBuffer);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetOutputBuffering([global::System.Runtime.InteropServices.InAttribute()] int nBuffer);
        
        /// <summary>
        /// The int is passed by ref, so the object receives the address of the caller's variable.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetSmartRecompressFormat(ref int pFormat);
        
        /// <summary>
        /// The IntPtr is passed through without any marshaling. The caller owns the memory it
        /// points to and reads any result written there.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetSmartRecompressFormat(global::System.IntPtr ppFormat);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsSmartRecompressFormatSet(ref int pVal);
        
        /// <summary>
        /// IsRecompressFormatDirty reports a flag that ClearRecompressFormatDirty resets. Read the
        /// flag before clearing it, or the change is lost.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsRecompressFormatDirty(ref int pVal);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearRecompressFormatDirty();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetRecompFormatFromSource([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] DexterLib.AMTimelineSrc pSource);
    }
    
    /// <summary>
    /// The base view every node offers: timing, attached sub-object, type, user tags, mute and lock
    /// flags, dirty range and removal. A node can be cast to a specialised interface only where the
    /// COM object supports it. A cast to an unsupported interface throws InvalidCastException.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(1)))]
    [global::System.Runtime.InteropServices.Guid("78530B77-61F9-11D2-8CAD-00A024580902")]
    internal interface IAMTimelineObj
    {
        
        /// <summary>
        /// GetStartStop returns long times in 100-nanosecond units, and GetStartStop2 returns
        /// double seconds for the same span.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetStartStop(ref long pStart, ref long pStop);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetStartStop2(ref double pStart, ref double pStop);
        
        /// <summary>
        /// Both arguments are ref and are rewritten in place: the caller's start and stop go in and
        /// come back as the object sets them. The 2 form does the same with doubles.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FixTimes(ref long pStart, ref long pStop);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FixTimes2(ref double pStart, ref double pStop);
        
        /// <summary>
        /// A clip from 1 s to 4 s is SetStartStop(10_000_000, 40_000_000) or SetStartStop2(1.0,
        /// 4.0).
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetStartStop(long Start, long Stop);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetStartStop2(double Start, double Stop);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        DexterLib.PropertySetter GetPropertySetter();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetPropertySetter([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] DexterLib.PropertySetter newVal);
        
        /// <summary>
        /// The sub-object comes back as a plain object wrapping IUnknown. Casting it to a COM
        /// interface makes the runtime query for that interface.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        object GetSubObject();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetSubObject([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)] object newVal);
        
        /// <summary>
        /// SetSubObjectGUID takes the Guid by value, while GetSubObjectGUID fills a ref Guid. The B
        /// forms carry the same identifier as BSTR text.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetSubObjectGUID(System.Guid newVal);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetSubObjectGUIDB([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string newVal);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetSubObjectGUID(ref System.Guid pVal);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetSubObjectGUIDB();
        
        /// <summary>
        /// Writes an int flag telling whether the sub-object has been loaded.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetSubObjectLoaded(ref int pVal);
        
        /// <summary>
        /// The major type is read through a ref enum, so the variable must be assigned first.
        /// SetTimelineType sends the enum by value.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetTimelineType([global::System.Runtime.InteropServices.ComAliasNameAttribute("DexterLib.TIMELINE_MAJOR_TYPE")] ref DexterLib.TimelineMajorType pVal);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetTimelineType([global::System.Runtime.InteropServices.ComAliasNameAttribute("DexterLib.TIMELINE_MAJOR_TYPE")] DexterLib.TimelineMajorType newVal);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetUserID(ref int pVal);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetUserID(int newVal);
        
        /// <summary>
        /// GetGenID has no setter here, so this identifier can only be read. GetUserID and
        /// SetUserID form a read-write pair.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetGenID(ref int pVal);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetUserName();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetUserName([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string newVal);
        
        /// <summary>
        /// pData is a ref to a single byte, so the native side receives that byte's address. To
        /// exchange a block, pass ref buffer[0] of an array at least pSize bytes long. pSize is
        /// ref, so the size goes in and the object's value comes back.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetUserData(ref byte pData, ref int pSize);
        
        /// <summary>
        /// Sends the address of pData and, by value, the number of bytes Size to read from it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetUserData(ref byte pData, int Size);
        
        /// <summary>
        /// Muted is an int flag, read through ref and written by value. The locked pair below works
        /// the same way.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMuted(ref int pVal);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMuted(int newVal);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetLocked(ref int pVal);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetLocked(int newVal);
        
        /// <summary>
        /// Reports this node's dirty span in long time units. GetDirtyRange2 gives the same span in
        /// double seconds, and ClearDirty resets it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDirtyRange(ref long pStart, ref long pStop);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDirtyRange2(ref double pStart, ref double pStop);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDirtyRange(long Start, long Stop);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDirtyRange2(double Start, double Stop);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearDirty();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Remove();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveAll();
        
        /// <summary>
        /// ppResult is ref, not out, so the AMTimeline variable must be assigned (null is allowed)
        /// before the call. It holds the timeline afterwards.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetTimelineNoRef([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] ref DexterLib.AMTimeline ppResult);
        
        /// <summary>
        /// Returns the group that contains this node, through out.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetGroupIBelongTo([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out DexterLib.AMTimelineGroup ppGroup);
        
        /// <summary>
        /// Writes the node's embed depth into a ref int, which must be assigned first.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetEmbedDepth(ref int pVal);
    }
    
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(1)))]
    [global::System.Runtime.InteropServices.Guid("A0F840A0-D590-11D2-8D55-00A0C9441E20")]
    internal interface IAMTimelineSplittable
    {
        
        /// <summary>
        /// SplitAt cuts the node at a long time and SplitAt2 at a double time in seconds. Cutting
        /// at 2.5 s is SplitAt(25_000_000) or SplitAt2(2.5).
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SplitAt(long Time);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SplitAt2(double Time);
    }
}
#pragma warning restore 1591
