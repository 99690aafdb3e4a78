/*
 * Record of one job run: its agent, timing, totals and progress counters, plus an optional log.
 * Fields marked NullValueHandling.Ignore are dropped from the JSON when null. SizeInBytes and
 * DurationInSeconds are nullable too, but they are still written, as null.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobHistory
    {
        [Key]
        public long JobId { get; set; }
        public long AgentId { get; set; }
        public string JobName { get; set; }
        public int JobType { get; set; }
        public int Status { get; set; }
        public DateTime StartDateTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EndDateTime { get; set; }
        public long? SizeInBytes { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? NumberOfFiles { get; set; }
        public long? DurationInSeconds { get; set; }

        /// <summary>
        /// Progress counters come in Finished, Processed and Selected triples for bytes,
        /// directories and files. They are non-nullable, so unset counters serialize as 0.
        /// </summary>
        public long BytesFinished { get; set; }
        public long BytesProcessed { get; set; }
        public long BytesSelected { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string DestinationPath { get; set; }

        public long DirectoriesFinished { get; set; }
        public long DirectoriesProcessed { get; set; }
        public long DirectoriesSelected { get; set; }
        public long ElapsedTimeInSeconds { get; set; }
        public DateTime EstimatedCompletion { get; set; }
        public long EstimatedTimeRemainingInSeconds { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CurrentFileNameBeingProcessed { get; set; }
        public long CurrentFileSizeBeingProcessedInBytes { get; set; }

        public long FilesFinished { get; set; }
        public long FilesProcessed { get; set; }
        public long FilesSelected { get; set; }
        /// <summary>
        /// State and Status are separate integer codes, and this class does not map them to text.
        /// </summary>
        public int State { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string RunningStatus { get; set; }
        public long TransferRateInBytesPerSecond { get; set; }
        /// <summary>
        /// Agent is always written, even when null. Log is omitted from the JSON when null.
        /// </summary>
        public Agent Agent { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public JobLog Log { get; set; }
    }
}
