/*
 * Data-only container for one job's log. It holds the raw log bytes, messages, warnings and errors
 * of the LogTransforms types, progress counts, and the job's settings. It has no logic, and
 * nullable members stay null when a value is absent.
 */
namespace ManagementServer.Service.BLL
{
  using System;
  using System.Collections.Generic;
  using LogTransforms;

  public class JobLog
  {
    public long JobId { get; set; }

    public long AgentId { get; set; }

    public byte[] Log { get; set; }

    public List<LogInfo> ExtraInfoMessages { get; set; }

    public List<LogInfo> InfoMessages { get; set; }

    public List<LogWarning> Warnings { get; set; }

    public List<LogError> Errors { get; set; }

    public long BytesCompleted { get; set; }

    /// <summary>
    /// The Text properties are separate strings beside the numeric counts; nothing here keeps each
    /// pair in step.
    /// </summary>
    public string BytesCompletedText { get; set; }

    public long BytesSelected { get; set; }

    public string BytesSelectedText { get; set; }

    public long FilesCompleted { get; set; }

    public long FilesSelected { get; set; }

    public long StartTimeInEpoch { get; set; }

    public long EndTimeInEpoch { get; set; }

    /// <summary>
    /// ElapsedTimeSpan and ElapsedTimeInSeconds are independent; setting one does not fill the
    /// other.
    /// </summary>
    public TimeSpan? ElapsedTimeSpan { get; set; }

    public long? ElapsedTimeInSeconds { get; set; }

    public string JobFile { get; set; }

    public string Id { get; set; }

    public string Application { get; set; }

    public string BackupType { get; set; }

    public bool? Compression { get; set; }

    public string DeviceName { get; set; }

    public string DeviceUnit { get; set; }

    public bool? Encryption { get; set; }

    public string JobType { get; set; }

    public string Language { get; set; }

    public string MediaName { get; set; }

    public string Mode { get; set; }

    public bool? OpenFileBackup { get; set; }

    public bool? OpenFileCopy { get; set; }

    public string OperatingSystem { get; set; }

    public string Security { get; set; }

    public string SessionName { get; set; }

    public string VerifyMode { get; set; }

    public bool? DeleteOnlyIncrementalAndDifferentialBackups { get; set; }

    public bool? RemoveIndexAndLogs { get; set; }

    public bool? ReportOnlyMode { get; set; }

    public string RetentionMediaType { get; set; }

    public string RestoreTo { get; set; }

    public string KeepUsing { get; set; }

    public string MaximumAge { get; set; }

    /// <summary>
    /// Maximum and minimum limits are nullable, so an unset limit is null rather than zero.
    /// </summary>
    public int? MaximumErrors { get; set; }

    public int? MaximumWarnings { get; set; }

    public int? MinimumValidCount { get; set; }

    public Version JobLogVersion { get; set; }

    public Target Target { get; set; }
  }
}
