namespace ManagementServer.Agent.Service.Client
{
    /// <summary>
    /// The end states the agent reports for a job, numbered as the management server stores job states
    /// (ManagementServer.Common.JobStatus).
    /// </summary>
    public enum EJobStatus : byte
    {
        Success = ManagementServer.Common.JobStatus.Completed,
        Failed = ManagementServer.Common.JobStatus.Failed,
        StoppedByUser = ManagementServer.Common.JobStatus.Stopped,
        WarningOrFailedFiles = ManagementServer.Common.JobStatus.CompletedWithWarning
    }
}
