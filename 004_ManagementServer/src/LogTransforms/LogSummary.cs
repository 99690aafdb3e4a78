/*
 * Summary figures of a job. When the summary reader finds them missing, file counts become 0,
 * while byte counts and times stay null.
 */
namespace LogTransforms
{
    public class LogSummary
    {
        public long FilesSelected { get; set; }

        public long? BytesSelected { get; set; }

        public long FilesCompleted { get; set; }

        public long? BytesCompleted { get; set; }

        public long? StartTimeInEpoch { get; set; }

        public long? EndTimeInEpoch { get; set; }

        public long? ElapsedTimeInSeconds { get; set; }
    }
}
