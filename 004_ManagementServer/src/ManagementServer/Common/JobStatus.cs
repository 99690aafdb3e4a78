/*
 * Byte codes for job status, running from 0 to 4; they are plain values, not bit flags.
 */
namespace ManagementServer.Common
{
    public class JobStatus
    {
        public const byte Started = 0x00;
        public const byte Completed = 0x01;
        public const byte Failed = 0x02;
        public const byte Stopped = 0x03;
        public const byte CompletedWithWarning = 0x04;
    }
}
