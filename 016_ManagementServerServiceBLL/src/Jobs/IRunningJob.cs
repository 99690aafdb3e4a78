/*
 * Progress snapshot of a running job. Bytes, directories and files each come as a triple of
 * Selected, Processed and Finished counts. Timing is given as elapsed and remaining seconds plus
 * an estimated completion time, alongside the current file, destination path and transfer rate.
 */
using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL.Jobs
{
    public interface IRunningJob
    {
        [DataMember]
        long BytesFinished { get; set; }

        [DataMember]
        long BytesProcessed { get; set; }

        [DataMember]
        long BytesSelected { get; set; }

        [DataMember]
        string DestinationPath { get; set; }

        [DataMember]
        long DirectoriesFinished { get; set; }

        [DataMember]
        long DirectoriesProcessed { get; set; }

        [DataMember]
        long DirectoriesSelected { get; set; }

        [DataMember]
        long ElapsedTimeInSeconds { get; set; }

        [DataMember]
        DateTime EstimatedCompletion { get; set; }

        [DataMember]
        long EstimatedTimeRemainingInSeconds { get; set; }

        [DataMember]
        string CurrentFileNameBeingProcessed { get; set; }

        [DataMember]
        long CurrentFileSizeBeingProcessedInBytes { get; set; }

        [DataMember]
        long FilesFinished { get; set; }

        [DataMember]
        long FilesProcessed { get; set; }

        [DataMember]
        long FilesSelected { get; set; }

        [DataMember]
        string JobName { get; set; }

        /// <summary>
        /// Held as a raw byte rather than the JobType enum; State is a raw byte as well.
        /// </summary>
        [DataMember]
        byte JobType { get; set; }

        [DataMember]
        byte State { get; set; }

        [DataMember]
        string RunningStatus { get; set; }

        /// <summary>
        /// Measured in bytes per second.
        /// </summary>
        [DataMember]
        long TransferRateInBytesPerSecond { get; set; }
    }
}
