/*
 * Translates job statuses in both directions between the strings defined here and the byte values
 * of ManagementServer.Common.JobStatus. The pairs are Started–Started, Successful–Completed,
 * Failed–Failed, Stopped–Stopped and Warning–CompletedWithWarning. Any input outside these pairs
 * maps to null.
 */
using JobStatusDatabaseValue = ManagementServer.Common.JobStatus;

namespace ManagementServer.Service.BLL
{
  public class JobStatusMapper
  {
    // Job status strings.
    public const string Started = "Started";

    public const string Successful = "Successful";

    public const string Failed = "Failed";

    public const string Stopped = "Stopped";

    public const string Warning = "Warning";

    /// <summary>
    /// Matching is ordinal and case-sensitive, so "successful" returns null; default here is the
    /// null of byte?, not 0.
    /// </summary>
    public static byte? Map(string jobStatus)
    {
      switch (jobStatus)
      {
        case JobStatusMapper.Started:
          return (byte)JobStatusDatabaseValue.Started;
        case JobStatusMapper.Successful:
          return (byte)JobStatusDatabaseValue.Completed;
        case JobStatusMapper.Failed:
          return (byte)JobStatusDatabaseValue.Failed;
        case JobStatusMapper.Stopped:
          return (byte)JobStatusDatabaseValue.Stopped;
        case JobStatusMapper.Warning:
          return (byte)JobStatusDatabaseValue.CompletedWithWarning;
        default:
          return default;
      }
    }

    /// <summary>
    /// Any byte not listed below returns null instead of throwing.
    /// </summary>
    public static string Map(byte jobStatus)
    {
      switch (jobStatus)
      {
        case (byte)JobStatusDatabaseValue.Started:
          return JobStatusMapper.Started;
        case (byte)JobStatusDatabaseValue.Completed:
          return JobStatusMapper.Successful;
        case (byte)JobStatusDatabaseValue.Failed:
          return JobStatusMapper.Failed;
        case (byte)JobStatusDatabaseValue.Stopped:
          return JobStatusMapper.Stopped;
        case (byte)JobStatusDatabaseValue.CompletedWithWarning:
          return JobStatusMapper.Warning;
        default:
          return null;
      }
    }
  }
}
