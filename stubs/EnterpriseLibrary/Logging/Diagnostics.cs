// Stands in for Microsoft Enterprise Library 5 Logging (Microsoft.Practices.EnterpriseLibrary.Logging.Diagnostics):
// the severity and source-level enumerations, with the values of their System.Diagnostics namesakes.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Diagnostics
{
    public enum TraceEventType
    {
        Critical = 1,
        Error = 2,
        Warning = 4,
        Information = 8,
        Verbose = 16,
        Start = 256,
        Stop = 512,
        Suspend = 1024,
        Resume = 2048,
        Transfer = 4096
    }

    /// <summary>Which severities a log source passes on: a level lets through every severity whose bit it holds.</summary>
    public enum SourceLevels
    {
        All = -1,
        Off = 0,
        Critical = 1,
        Error = 3,
        Warning = 7,
        Information = 15,
        Verbose = 31,
        ActivityTracing = 0xFF00
    }
}
