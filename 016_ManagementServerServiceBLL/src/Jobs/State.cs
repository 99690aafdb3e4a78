/*
 * Byte codes for job states, numbered 0 to 5, of the same type as RunningJob.State.
 */
namespace ManagementServer.Service.BLL.Jobs
{
    public class State
    {
        public const byte None = 0;
        public const byte Running = 1;
        public const byte Paused = 2;
        public const byte StopPending = 3;
        public const byte Completed = 4;
        public const byte Preparing = 5;
    }
}
