/*
 * Job states stored as a byte, from Started = 0 to CompletedWithWarning = 4, without Display
 * names.
 */
namespace ManagementServer.Common
{
    public enum JobStatus : byte
    {
        Started,
        Completed,
        Failed,
        Stopped,
        CompletedWithWarning
    }
}
