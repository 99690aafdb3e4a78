/*
 * Web-layer data model of one job run on an agent. It combines a summary (type, status, start and
 * end times, totals) with live progress counters for bytes, directories and files, timing
 * estimates and the file being processed. It also links to its agent and its log, and JobId is
 * marked as the key through DataAnnotations.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Common.Models
{
    public class Job
    {
        [Key]
        public long JobId { get; set; }

        public long AgentId { get; set; }

        public string JobName { get; set; }

        public int JobType { get; set; }

        public int Status { get; set; }

        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// End time, size, file count and duration are nullable and may be absent, while the
        /// progress counters below are not nullable and default to 0.
        /// </summary>
        public DateTime? EndDateTime { get; set; }

        public long? SizeInBytes { get; set; }

        public long? NumberOfFiles { get; set; }

        public long? DurationInSeconds { get; set; }

        /// <summary>
        /// Bytes, directories and files each come as Finished, Processed and Selected counts;
        /// nothing here enforces any ordering between them.
        /// </summary>
        public long BytesFinished { get; set; }

        public long BytesProcessed { get; set; }

        public long BytesSelected { get; set; }

        public string DestinationPath { get; set; }

        public long DirectoriesFinished { get; set; }

        public long DirectoriesProcessed { get; set; }

        public long DirectoriesSelected { get; set; }

        public long ElapsedTimeInSeconds { get; set; }

        public DateTime EstimatedCompletion { get; set; }

        public long EstimatedTimeRemainingInSeconds { get; set; }

        public string CurrentFileNameBeingProcessed { get; set; }

        public long CurrentFileSizeBeingProcessedInBytes { get; set; }

        public long FilesFinished { get; set; }

        public long FilesProcessed { get; set; }

        public long FilesSelected { get; set; }

        public int State { get; set; }

        public string RunningStatus { get; set; }

        public long TransferRateInBytesPerSecond { get; set; }

        public virtual Agent Agent { get; set; }

        public virtual JobLog Log { get; set; }
    }
}
