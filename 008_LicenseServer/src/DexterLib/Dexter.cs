namespace DexterLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so callers reach the object
    /// through the interfaces it implements; FCanCreate marks the class as one COM can instantiate.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("498B0949-BBE9-4072-98BE-6CCAEB79DC6F")]
    internal class SmartRenderEngineClass : IAMSetErrorLog, IRenderEngine, ISmartRenderEngine, SmartRenderEngine
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetTimelineObject([MarshalAs(UnmanagedType.Interface)] AMTimeline pTimeline);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetTimelineObject([MarshalAs(UnmanagedType.Interface)] out AMTimeline ppTimeline);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetFilterGraph([MarshalAs(UnmanagedType.Interface)] out IGraphBuilder ppFG);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetFilterGraph([MarshalAs(UnmanagedType.Interface)] IGraphBuilder pFG);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetInterestRange(long Start, long Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetInterestRange2(double Start, double Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetRenderRange(long Start, long Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetRenderRange2(double Start, double Stop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetGroupOutputPin(int Group, [MarshalAs(UnmanagedType.Interface)] out IPin ppRenderPin);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ScrapIt();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RenderOutputPins();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetVendorString();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ConnectFrontEnd();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSourceConnectCallback([MarshalAs(UnmanagedType.Interface)] IGrfCache pCallback);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetDynamicReconnectLevel(int Level);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DoSmartRecompression();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UseInSmartRecompressionGraph();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSourceNameValidation([MarshalAs(UnmanagedType.BStr)] string FilterString, [MarshalAs(UnmanagedType.Interface)] MediaLocator pOverride, int Flags);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Commit();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Decommit();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetCaps(int Index, ref int pReturn);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetGroupCompressor(int Group, [MarshalAs(UnmanagedType.Interface)] IBaseFilter pCompressor);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetGroupCompressor(int Group, [MarshalAs(UnmanagedType.Interface)] ref IBaseFilter pCompressor);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetFindCompressorCB([MarshalAs(UnmanagedType.Interface)] IFindCompressorCB pCallback);
    }

    /// <summary>
    /// COM class that reads and writes timelines as XML and saves graphs as .grf files; timelines
    /// and graphs are typed as plain IUnknown objects.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("18C628EE-962A-11D2-8D08-00A0C9441E20")]
    internal class Xml2DexClass : IXml2Dex, Xml2Dex
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CreateGraphFromFile([MarshalAs(UnmanagedType.IUnknown)] out object ppGraph, [MarshalAs(UnmanagedType.IUnknown)] object pTimeline, [MarshalAs(UnmanagedType.BStr)] string Filename);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void WriteGrfFile([MarshalAs(UnmanagedType.IUnknown)] object pGraph, [MarshalAs(UnmanagedType.BStr)] string Filename);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void WriteXMLFile([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, [MarshalAs(UnmanagedType.BStr)] string Filename);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ReadXMLFile([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, [MarshalAs(UnmanagedType.BStr)] string XMLName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Delete([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, double dStart, double dEnd);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void WriteXMLPart([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, double dStart, double dEnd, [MarshalAs(UnmanagedType.BStr)] string Filename);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void PasteXMLFile([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, double dStart, [MarshalAs(UnmanagedType.BStr)] string Filename);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CopyXML([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, double dStart, double dEnd);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void PasteXML([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, double dStart);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Reset();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ReadXML([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, [MarshalAs(UnmanagedType.IUnknown)] object pxml);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void WriteXML([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, [MarshalAs(UnmanagedType.BStr)] ref string pbstrXML);
    }
}
