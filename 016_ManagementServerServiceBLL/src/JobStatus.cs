/*
 * Legacy job states numbered 0 to 3, marked obsolete and pointing to Common.JobStatus.
 */
using System;

namespace ManagementServer.Service.BLL
{
    [Obsolete("Kept for backwards compatibility for versions prior to 14.0.  Use Common.JobStatus instead")]
    public enum JobStatus : byte
    {
        Started = 0,
        Completed,
        Failed,
        Stopped
    }
}
