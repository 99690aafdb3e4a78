/*
 * View models for job lists and for one job's log detail. DashboardJobHistoryViewModel and
 * JobHistoryViewModel hold the same read-only row fields, and each points to a JobAgentViewModel
 * whose Group carries a group name. JobLogViewModel holds raw progress counters, timestamps and
 * setting strings taken from a log. From these it derives display text: readable sizes, a
 * humanized duration, and start and end times from either epoch seconds or DateTime values. It
 * also gives labels for job type, state, log type and language. Unknown log types and languages
 * are written to the logger as warnings and then returned unchanged.
 */
using System;
using Humanizer;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Helpers;
using ManagementServer.Web.Extensions;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.Jobs
{
    /// <summary>
    /// Same fields as JobHistoryViewModel; only the display label of JobName differs ("Job" here,
    /// "Name" there).
    /// </summary>
    public class DashboardJobHistoryViewModel
    {
        [Editable(false)]
        public long JobId { get; set; }

        [Display(Name = "Job")]
        [Editable(false)]
        public string JobName { get; set; }

        [Display(Name = "Type")]
        [Editable(false)]
        public int JobType { get; set; }

        [Editable(false)]
        public int Status { get; set; }

        [Display(Name = "Started")]
        [Editable(false)]
        public DateTime StartDateTime { get; set; }

        [Display(Name = "Ended")]
        [Editable(false)]
        public DateTime? EndDateTime { get; set; }

        /// <summary>
        /// Size, file count, duration and end time are nullable, so a row can lack any of them.
        /// </summary>
        [Display(Name = "Size")]
        [Editable(false)]
        public long? SizeInBytes { get; set; }

        [Display(Name = "Files")]
        [Editable(false)]
        public long? NumberOfFiles { get; set; }

        [Display(Name = "Duration")]
        [Editable(false)]
        public long? DurationInSeconds { get; set; }

        /// <summary>
        /// Agent and its Group are reference properties that may be left null by whoever fills the
        /// row.
        /// </summary>
        public JobAgentViewModel Agent { get; set; }
    }

    public class JobAgentGroupViewModel
    {
        [Display(Name = "Group")]
        public string GroupName { get; set; }
    }

    public class JobAgentViewModel
    {
        [Editable(false)]
        public long AgentId { get; set; }

        /// <summary>
        /// Required and MaxLength(50) apply when the model is validated as input, even though the
        /// other agent fields are read-only.
        /// </summary>
        [Required]
        [MaxLength(50)]
        [Display(Name = "Agent")]
        public string FriendlyName { get; set; }

        public JobAgentGroupViewModel Group { get; set; }
    }

    public class JobHistoryViewModel
    {
        [Editable(false)]
        public long JobId { get; set; }

        [Display(Name = "Name")]
        [Editable(false)]
        public string JobName { get; set; }

        [Display(Name = "Type")]
        [Editable(false)]
        public int JobType { get; set; }

        [Editable(false)]
        public int Status { get; set; }

        [Display(Name = "Started")]
        [Editable(false)]
        public DateTime StartDateTime { get; set; }

        [Display(Name = "Ended")]
        [Editable(false)]
        public DateTime? EndDateTime { get; set; }

        [Display(Name = "Size")]
        [Editable(false)]
        public long? SizeInBytes { get; set; }

        [Display(Name = "Files")]
        [Editable(false)]
        public long? NumberOfFiles { get; set; }

        [Display(Name = "Duration")]
        [Editable(false)]
        public long? DurationInSeconds { get; set; }

        public JobAgentViewModel Agent { get; set; }
    }

    /// <summary>
    /// One job's log as shown in detail. Most members are set from outside. The getter-only members
    /// compute their text on each read, and none of them caches a result.
    /// </summary>
    public class JobLogViewModel : BaseViewModel
    {
        public long JobId
        {
            get;
            set;
        }

        public long Status
        {
            get;
            set;
        }

        /// <summary>
        /// Output lines of the log, as JobLogOutput items.
        /// </summary>
        public System.Collections.Generic.List<ManagementServer.Web.Common.Models.JobLogOutput> Messages { get; set; }

        public long BytesFinished
        {
            get;
            set;
        }

        public long BytesProcessed
        {
            get;
            set;
        }

        public long BytesSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Fallback text used by SizeOfSelectedFiles, and only when BytesSelected is 0.
        /// </summary>
        public string BytesSelectedText
        {
            get;
            set;
        }

        public string SizeOfSelectedFiles
        {
            get
            {
                // Text wins only when BytesSelected is 0 and the text is non-empty. Otherwise the
                // count goes through ToReadableBytes. For example, 0 with text "n/a" gives "n/a",
                // while 0 with no text formats the zero.
                return (this.BytesSelected == 0L && !string.IsNullOrEmpty(this.BytesSelectedText)) ? this.BytesSelectedText : this.BytesSelected.ToReadableBytes();
            }
        }

        public string DestinationPath
        {
            get;
            set;
        }

        public long DirectoriesFinished
        {
            get;
            set;
        }

        public long DirectoriesProcessed
        {
            get;
            set;
        }

        public long DirectoriesSelected
        {
            get;
            set;
        }

        /// <summary>
        /// When set, this takes precedence over ElapsedTimeInSeconds in ElapsedTime.
        /// </summary>
        public TimeSpan? ElapsedTimeSpan
        {
            get;
            set;
        }

        public long ElapsedTimeInSeconds
        {
            get;
            set;
        }

        [Display(Name = "Duration")]
        public string ElapsedTime
        {
            get
            {
                // Prefers ElapsedTimeSpan. Otherwise, 0 seconds is hard-coded as "0 seconds", and
                // any other count becomes a TimeSpan through Humanizer's Seconds() before being
                // humanized. For example, 90 seconds with the default precision of one unit reads
                // "1 minute".
                TimeSpan? ts = this.ElapsedTimeSpan;
                return ts != null          ? ts.Value.Humanize():
                      (this.ElapsedTimeInSeconds == 0L ?          "0 seconds" :
                      this.ElapsedTimeInSeconds.Seconds().Humanize());
            }
        }

        public DateTime EstimatedCompletion
        {
            get;
            set;
        }

        public long EstimatedTimeRemainingInSeconds
        {
            get;
            set;
        }

        public string CurrentFileNameBeingProcessed
        {
            get;
            set;
        }

        public long CurrentFileSizeBeingProcessedInBytes
        {
            get;
            set;
        }

        public long FilesFinished
        {
            get;
            set;
        }

        public long FilesProcessed
        {
            get;
            set;
        }

        [Display(Name = "Files Selected")]
        public long? FilesSelected
        {
            get;
            set;
        }

        public string JobName
        {
            get;
            set;
        }

        /// <summary>
        /// Numeric job type, stored as a byte. JobTypeText turns it into text, and JobLogTypeText
        /// checks it when no log type string is present.
        /// </summary>
        public byte JobType
        {
            get;
            set;
        }

        public string JobTypeText
        {
            get
            {
                // The wording comes wholly from JobTypeHelper; this property adds no handling of
                // its own.
                return JobTypeHelper.GetJobTypeTextForLogs(this.JobType);
            }
        }

        public byte State
        {
            get;
            set;
        }

        public string StateText
        {
            get
            {
                // State is turned into text only through JobStatusHelper.
                return JobStatusHelper.GetJobStateTextForLogs(this.State);
            }
        }

        public string RunningStatus
        {
            get;
            set;
        }

        public long TransferRateInBytesPerSecond
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, unlike BytesSelected, so "no count" can be told apart from zero.
        /// </summary>
        public long? BytesCompleted
        {
            get;
            set;
        }

        public string BytesCompletedText
        {
            get;
            set;
        }

        public string SizeOfCompletedFiles
        {
            get
            {
                // Returns BytesCompletedText when BytesCompleted is null, even if that text is
                // null too. It also returns the text when the count is 0 and the text is
                // non-empty. Only other values reach ToReadableBytes. For example, null with no
                // text gives null, and 5 gives the formatted size.
                return (!this.BytesCompleted.HasValue || (this.BytesCompleted.GetValueOrDefault() == 0L && !string.IsNullOrEmpty(this.BytesCompletedText))) ? this.BytesCompletedText : this.BytesCompleted.ToReadableBytes();
            }
        }

        [Display(Name = "Files Completed")]
        public long? FilesCompleted
        {
            get;
            set;
        }

        public DateTime StartDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// Seconds since the Unix epoch. 0 means unset, so StartTime falls back to StartDateTime.
        /// </summary>
        public long StartTimeInEpoch
        {
            get;
            set;
        }

        /// <summary>
        /// Unix epoch with UTC kind, held per instance, used as the base for both epoch-second
        /// fields. StartTime and EndTime are UTC-kind only when taken from epoch seconds. Otherwise
        /// they keep the kind of the stored DateTime.
        /// </summary>
        readonly DateTime epochDateTime = new DateTime(year: 1970, month: 1, day: 1, hour: 0, minute: 0, second: 0, kind: DateTimeKind.Utc);

        [Display(Name = "Started")]
        public DateTime StartTime
        {
            get
            {
                // A non-zero epoch value wins. For example, 60 gives one minute after the epoch in
                // UTC, and 0 returns StartDateTime as stored.
                return (StartTimeInEpoch != 0) ? epochDateTime.AddSeconds(StartTimeInEpoch) : StartDateTime;
            }
        }

        public DateTime EndDateTime
        {
            get;
            set;
        }

        public long EndTimeInEpoch
        {
            get;
            set;
        }

        [Display(Name = "Ended")]
        public DateTime EndTime
        {
            get
            {
                // Same rule as StartTime: a non-zero EndTimeInEpoch is added to the epoch, and 0
                // falls back to EndDateTime.
                return this.EndTimeInEpoch != 0 ? epochDateTime.AddSeconds(this.EndTimeInEpoch) : this.EndDateTime;
            }
        }

        public string JobFile
        {
            get;
            set;
        }

        public string Id
        {
            get;
            set;
        }

        [Display(Name = "Application")]
        public string Application
        {
            get;
            set;
        }

        [Display(Name = "Backup Type")]
        public string BackupType
        {
            get;
            set;
        }

        /// <summary>
        /// Each nullable flag here and its matching display string, such as Compression, are set
        /// separately. No member of this class derives one from the other.
        /// </summary>
        public bool? CompressionEnabled
        {
            get;
            set;
        }

        [Display(Name = "Compression")]
        public string Compression
        {
            get;
            set;
        }

        [Display(Name = "Device")]
        public string DeviceName
        {
            get;
            set;
        }

        [Display(Name = "Backup Location")]
        public string DeviceUnit
        {
            get;
            set;
        }

        public bool? EncryptionEnabled
        {
            get;
            set;
        }

        [Display(Name = "Encryption")]
        public string Encryption
        {
            get;
            set;
        }

        /// <summary>
        /// String code compared against the JobXmlLogType constants. When it is null or empty,
        /// JobLogTypeText falls back to the numeric JobType.
        /// </summary>
        public string JobLogType
        {
            get;
            set;
        }

        public string JobLogTypeText
        {
            get
            {
                if (string.IsNullOrEmpty(this.JobLogType))
                {
                    // Returns null when JobType is 0 or is not a defined value of the type
                    // JobLogType. That name refers to a type here, not to the string property.
                    // Otherwise the result is JobTypeText.
                    if (this.JobType == 0 || !Enum.IsDefined(typeof(JobLogType), JobType))
                        return null;
                    return JobTypeText;
                }

                // The switch compares strings exactly and is case-sensitive. For example, "backup"
                // gives "Backup", but "Backup" falls to the default branch.
                switch (this.JobLogType)
                {
                    case JobXmlLogType.Backup:
                        return "Backup";
                    case JobXmlLogType.Copy:
                        return "Copy";
                    case JobXmlLogType.ImageBackup:
                        return "Image Backup";
                    case JobXmlLogType.Import:
                        return "Import";
                    case JobXmlLogType.Restore:
                        return "Restore";
                    case JobXmlLogType.Retention:
                        return "Retention";
                    case JobXmlLogType.VirtualMachineReplication:
                        return "Replication";
                    case JobXmlLogType.VirtualMachineSingleFileRestorableBackup:
                        return "Virtual Machine Backup";
                    case JobXmlLogType.VirtualMachineSingleFileRestore:
                        return "Virtual Machine Restore";
                    default:
                        // The warning is written on every read of this property, and the raw code
                        // is shown as the label.
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Unknown job log type '" + this.JobLogType + "'", "Warning");
                        return this.JobLogType;
                }
            }
        }

        public string Language
        {
            get;
            set;
        }

        [Display(Name = "Language")]
        public string DisplayLanguage
        {
            get
            {
                // Maps three-letter codes to language names, with case-sensitive matching. A null
                // Language reaches the default branch, logs a warning and returns null.
                switch (this.Language)
                {
                    case "enu":
                        return "English";
                    case "deu":
                        return "German";
                    case "esp":
                        return "Spanish";
                    case "fra":
                        return "French";
                    case "ita":
                        return "Italian";
                    case "rus":
                        return "Russian";
                    case "chs":
                        return "Chinese (Simplified)";
                    case "cht":
                        return "Chinese (Traditional)";
                    case "jpn":
                        return "Japanese";
                    case "por":
                        return "Portuguese";
                    case "tur":
                        return "Turkish";
                    case "kor":
                        return "Korean";
                    default:
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Unknown language '" + this.Language + "'", "Warning");
                        return this.Language;
                }
            }
        }

        [Display(Name = "Media")]
        public string MediaName
        {
            get;
            set;
        }

        [Display(Name = "Write Mode")]
        public string Mode
        {
            get;
            set;
        }

        public bool? OpenFileBackupEnabled
        {
            get;
            set;
        }

        [Display(Name = "Backup Open Files")]
        public string OpenFileBackup
        {
            get;
            set;
        }

        public bool? OpenFileCopyEnabled
        {
            get;
            set;
        }

        [Display(Name = "Copy Open Files")]
        public string OpenFileCopy
        {
            get;
            set;
        }

        [Display(Name = "Operating System")]
        public string OperatingSystem
        {
            get;
            set;
        }

        [Display(Name = "Security")]
        public string Security
        {
            get;
            set;
        }

        public string SessionName
        {
            get;
            set;
        }

        [Display(Name = "Verify Mode")]
        public string VerifyMode
        {
            get;
            set;
        }

        public bool? DeleteOnlyIncrementalAndDifferentialBackupsEnabled
        {
            get;
            set;
        }

        [Display(Name = "Delete only incremental and differential backups")]
        public string DeleteOnlyIncrementalAndDifferentialBackups
        {
            get;
            set;
        }

        public bool? RemoveIndexAndLogsEnabled
        {
            get;
            set;
        }

        [Display(Name = "Always Remove Index/Logs")]
        public string RemoveIndexAndLogs
        {
            get;
            set;
        }

        public bool? ReportOnlyModeEnabled
        {
            get;
            set;
        }
        
        [Display(Name = "Report Only Mode")]
        public string ReportOnlyMode
        {
            get;
            set;
        }

        [Display(Name = "Media Type")]
        public string RetentionMediaType
        {
            get;
            set;
        }

        [Display(Name = "Restore To")]
        public string RestoreTo
        {
            get;
            set;
        }

        [Display(Name = "Keep Using")]
        public string KeepUsing
        {
            get;
            set;
        }

        [Display(Name = "Maximum Age")]
        public string MaximumAge
        {
            get;
            set;
        }

        [Display(Name = "Maximum Errors")]
        public int? MaximumErrors
        {
            get;
            set;
        }

        [Display(Name = "Maximum Warnings")]
        public int? MaximumWarnings
        {
            get;
            set;
        }

        [Display(Name = "Minimum Valid Count")]
        public int? MinimumValidCount
        {
            get;
            set;
        }

        public Version JobLogVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Where the job writes or restores to, as a JobTarget.
        /// </summary>
        public JobTarget Target
        {
            get;
            set;
        }

        public bool IncludeExceptions
        {
            get;
            set;
        }

        public bool IncludeExtraInformation
        {
            get;
            set;
        }
    }
}
