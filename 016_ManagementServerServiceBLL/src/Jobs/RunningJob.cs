/*
 * Progress snapshot of one job run. It holds byte, file and directory counters at three stages
 * (selected, processed and finished), elapsed and remaining time, the file currently in work, a
 * status string and the transfer rate.
 */
namespace ManagementServer.Service.BLL.Jobs
{
    using System;
    using System.Runtime.Serialization;

    public class RunningJob : IRunningJob
    {
        [DataMember]
        public long BytesFinished { get; set; }

        [DataMember]
        public long BytesProcessed { get; set; }

        [DataMember]
        public long BytesSelected { get; set; }

        [DataMember]
        public string DestinationPath { get; set; }

        [DataMember]
        public long DirectoriesFinished { get; set; }

        [DataMember]
        public long DirectoriesProcessed { get; set; }

        [DataMember]
        public long DirectoriesSelected { get; set; }

        [DataMember]
        public long ElapsedTimeInSeconds { get; set; }

        /// <summary>
        /// Absolute completion time, kept alongside the relative estimate in
        /// EstimatedTimeRemainingInSeconds.
        /// </summary>
        [DataMember]
        public DateTime EstimatedCompletion { get; set; }

        [DataMember]
        public long EstimatedTimeRemainingInSeconds { get; set; }

        [DataMember]
        public string CurrentFileNameBeingProcessed { get; set; }

        [DataMember]
        public long CurrentFileSizeBeingProcessedInBytes { get; set; }

        [DataMember]
        public long FilesFinished { get; set; }

        [DataMember]
        public long FilesProcessed { get; set; }

        [DataMember]
        public long FilesSelected { get; set; }

        [DataMember]
        public string JobName { get; set; }

        /// <summary>
        /// A raw byte rather than the JobType enum that Job uses, so callers convert it themselves.
        /// </summary>
        [DataMember]
        public byte JobType { get; set; }

        /// <summary>
        /// Byte state code. The constants in State, 0 to 5, have this same type.
        /// </summary>
        [DataMember]
        public byte State { get; set; }

        [DataMember]
        public string RunningStatus { get; set; }

        [DataMember]
        public long TransferRateInBytesPerSecond { get; set; }
    }
}
