/*
 * Display model for a single job log, mixing raw values with computed, read-only text properties
 * for the view. Several values come in pairs where either side may be filled: a byte count and
 * preformatted text, a TimeSpan and a seconds count, a DateTime and Unix epoch seconds. The
 * getters choose between each pair by testing for zero, null or empty. Job type and state go
 * through JobTypeHelper and JobStatusHelper, while log type and language go through switch
 * statements that log unknown codes as warnings and show them raw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Humanizer;
using ManagementServer.Web.Common.Extensions;
using ManagementServer.Web.Common.Helpers;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobLogViewModel
    {
        public long JobId { get; set; }

        public long Status { get; set; }

        public List<JobLogOutput> Messages { get; set; }

        public long BytesFinished { get; set; }
        public long BytesProcessed { get; set; }
        public long BytesSelected { get; set; }
        public string BytesSelectedText { get; set; }

        /// <summary>
        /// The text wins only when the count is 0 and the text is non-empty. With BytesSelected 0
        /// and BytesSelectedText set, the text is returned. With 0 and no text, 0 is formatted
        /// through ToReadableBytes. Any nonzero count is formatted and the text is ignored.
        /// </summary>
        public string SizeOfSelectedFiles
        {
            get
            {
                return (BytesSelected == 0 && !string.IsNullOrEmpty(BytesSelectedText)) ? BytesSelectedText : BytesSelected.ToReadableBytes();
            }
        }

        public string DestinationPath { get; set; }

        public long DirectoriesFinished { get; set; }
        public long DirectoriesProcessed { get; set; }
        public long DirectoriesSelected { get; set; }

        public TimeSpan? ElapsedTimeSpan { get; set; }

        public long ElapsedTimeInSeconds { get; set; }

        /// <summary>
        /// ElapsedTimeSpan wins whenever it has a value. Otherwise a count of 0 gives the fixed
        /// text "0 seconds". Any other count, for example 90, becomes a TimeSpan through
        /// Humanizer's Seconds() before Humanize() renders it.
        /// </summary>
        [Display(Name = "Duration")]
        public string ElapsedTime
        {
            get
            {
                if (ElapsedTimeSpan != null)
                    return ElapsedTimeSpan.Value.Humanize();
                return ElapsedTimeInSeconds == 0 ? "0 seconds" : ElapsedTimeInSeconds.Seconds().Humanize();
            }
        }
        public DateTime EstimatedCompletion { get; set; }
        public long EstimatedTimeRemainingInSeconds { get; set; }

        public string CurrentFileNameBeingProcessed { get; set; }
        public long CurrentFileSizeBeingProcessedInBytes { get; set; }

        public long FilesFinished { get; set; }
        public long FilesProcessed { get; set; }

        /// <summary>
        /// Nullable, unlike FilesFinished and FilesProcessed, so a missing count stays distinct
        /// from 0.
        /// </summary>
        [Display(Name = "Objects Selected")]
        public long? FilesSelected { get; set; }

        public string JobName { get; set; }
        /// <summary>
        /// A byte code, passed to JobTypeHelper for JobTypeText and cast to int for the enum check
        /// in JobLogTypeText.
        /// </summary>
        public byte JobType { get; set; }

        public string JobTypeText
        {
            get
            {
                return JobTypeHelper.GetJobTypeTextForLogs(this.JobType);
            }
        }

        public byte State { get; set; }

        public string StateText
        {
            get
            {
                return JobStatusHelper.GetJobStateTextForLogs(this.State);
            }
        }
        public string RunningStatus { get; set; }
        public long TransferRateInBytesPerSecond { get; set; }
        public long? BytesCompleted { get; set; }
        public string BytesCompletedText { get; set; }

        /// <summary>
        /// Unlike SizeOfSelectedFiles, a null count falls back to the text. Null gives
        /// BytesCompletedText, which may itself be null. A count of 0 with text set gives the text,
        /// and 0 with no text gives ToReadableBytes of 0. Any nonzero count gives the formatted
        /// count.
        /// </summary>
        public string SizeOfCompletedFiles
        {
            get
            {
                return (BytesCompleted.HasValue && (BytesCompleted != 0 || string.IsNullOrEmpty(BytesCompletedText))) ? BytesCompleted.ToReadableBytes() : BytesCompletedText;
            }
        }
        [Display(Name = "Objects Completed")]
        public long? FilesCompleted { get; set; }

        public DateTime StartDateTime { get; set; }
        public long StartTimeInEpoch { get; set; }
        /// <summary>
        /// A nonzero StartTimeInEpoch is read as seconds after the Unix epoch with Kind Utc; for
        /// example, 60 gives one minute past the epoch. A value of 0 falls back to StartDateTime as
        /// stored, whatever its Kind.
        /// </summary>
        [Display(Name = "Started")]
        public DateTime StartTime
        {
            get { return StartTimeInEpoch == 0 ? StartDateTime : epochDateTime.AddSeconds(StartTimeInEpoch); }
        }
        public DateTime EndDateTime { get; set; }
        public long EndTimeInEpoch { get; set; }
        /// <summary>
        /// Same rule as StartTime. An EndTimeInEpoch of 0 selects EndDateTime, so an epoch value of
        /// exactly 0 never stands for the epoch itself.
        /// </summary>
        [Display(Name = "Ended")]
        public DateTime EndTime
        {
            get { return EndTimeInEpoch == 0 ? EndDateTime : epochDateTime.AddSeconds(EndTimeInEpoch); }
        }

        public string JobFile { get; set; }

        /// <summary>
        /// Base for the StartTime and EndTime epoch conversions, marked DateTimeKind.Utc.
        /// </summary>
        private readonly DateTime epochDateTime = new DateTime(1970, 01, 01, 0, 0, 0, 0, DateTimeKind.Utc);

        public string Id { get; set; }
        [Display(Name = "Application")]
        public string Application { get; set; }
        [Display(Name = "Backup Type")]
        public string BackupType { get; set; }
        /// <summary>
        /// Flags such as CompressionEnabled sit beside a separate display string such as
        /// Compression. No getter here derives one from the other, so whatever builds the model has
        /// to fill both.
        /// </summary>
        public bool? CompressionEnabled { get; set; }
        [Display(Name = "Compression")]
        public string Compression { get; set; }
        [Display(Name = "Device")]
        public string DeviceName { get; set; }
        [Display(Name = "Backup Location")]
        public string DeviceUnit { get; set; }
        public bool? EncryptionEnabled { get; set; }
        [Display(Name = "Encryption")]
        public string Encryption { get; set; }

        public string JobLogType { get; set; }

        /// <summary>
        /// With no JobLogType string, this returns the job-type label only when JobType is nonzero
        /// and its int value is defined in the JobLogType enumeration; otherwise it returns null. A
        /// known JobXmlLogType string maps to a fixed label; for example, "drbackup" gives "Image
        /// Backup". Any other string is written to the Enterprise Library logger in the "Warning"
        /// category and returned unchanged.
        /// </summary>
        public string JobLogTypeText
        {
            get
            {
                if (string.IsNullOrEmpty(this.JobLogType))
                {
                    return (this.JobType == 0 || !Enum.IsDefined(typeof(JobLogType), (int)this.JobType)) ? null : this.JobTypeText;
                }

                // The cases are JobXmlLogType constants, so matching is exact and case-sensitive:
                // "Backup" with a capital B falls to the default branch.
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
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write($"Unknown job log type '{this.JobLogType}'", "Warning");
                        return this.JobLogType;
                }
            }
        }

        public string Language { get; set; }

        /// <summary>
        /// Maps the three-letter codes in the switch to language names, matching case-sensitively.
        /// A null or unknown code goes to the default branch, where it is logged as a warning and
        /// returned as is, so null displays as null.
        /// </summary>
        [Display(Name = "Language")]
        public string DisplayLanguage
        {
            get
            {
                switch (Language)
                {
                    case "enu": return "English";
                    case "deu": return "German";
                    case "esp": return "Spanish";
                    case "fra": return "French";
                    case "ita": return "Italian";
                    case "rus": return "Russian";
                    case "chs": return "Chinese (Simplified)";
                    case "cht": return "Chinese (Traditional)";
                    case "jpn": return "Japanese";
                    case "por": return "Portuguese";
                    case "tur": return "Turkish";
                    case "kor": return "Korean";
                    default:
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write($"Unknown language '{Language}'", "Warning");
                        return Language;
                }
            }

        }

        [Display(Name = "Media")]
        public string MediaName { get; set; }

        [Display(Name = "Write Mode")]
        public string Mode { get; set; }
        public bool? OpenFileBackupEnabled { get; set; }
        [Display(Name = "Backup Open Files")]
        public string OpenFileBackup { get; set; }

        public bool? OpenFileCopyEnabled { get; set; }
        [Display(Name = "Copy Open Files")]
        public string OpenFileCopy { get; set; }
        [Display(Name = "Operating System")]
        public string OperatingSystem { get; set; }
        [Display(Name = "Security")]
        public string Security { get; set; }
        public string SessionName { get; set; }
        [Display(Name = "Verify Mode")]
        public string VerifyMode { get; set; }

        public bool? DeleteOnlyIncrementalAndDifferentialBackupsEnabled { get; set; }
        [Display(Name = "Delete only incremental and differential backups")]
        public string DeleteOnlyIncrementalAndDifferentialBackups { get; set; }

        public bool? RemoveIndexAndLogsEnabled { get; set; }
        [Display(Name = "Always Remove Index/Logs")]
        public string RemoveIndexAndLogs { get; set; }

        public bool? ReportOnlyModeEnabled { get; set; }
        [Display(Name = "Report Only Mode")]
        public string ReportOnlyMode { get; set; }

        [Display(Name = "Media Type")]

        public string RetentionMediaType { get; set; }

        [Display(Name = "Restore To")]
        public string RestoreTo { get; set; }
        [Display(Name = "Keep Using")]
        public string KeepUsing { get; set; }
        [Display(Name = "Maximum Age")]
        public string MaximumAge { get; set; }

        [Display(Name = "Maximum Errors")]
        public int? MaximumErrors { get; set; }

        [Display(Name = "Maximum Warnings")]
        public int? MaximumWarnings { get; set; }

        [Display(Name = "Minimum Valid Count")]
        public int? MinimumValidCount { get; set; }

        /// <summary>
        /// System.Version of the log. No getter in this class reads it.
        /// </summary>
        public Version JobLogVersion { get; set; }

        public JobTarget Target { get; set; }

        public bool IncludeExceptions { get; set; }

        public bool IncludeExtraInformation { get; set; }
    }
}
