/*
 * Plain holder for agent connection timeouts, log cleanup switches and limits, and the log read
 * buffer size.
 */
namespace ManagementServer.Service.BLL
{
    public class AgentApplicationSettings
    {
        public int AgentConnectionTimeoutMinutes { get; set; }

        public int AgentConnectionStatusCheckTimeIntervalMinutes { get; set; }

        public bool EnableDeleteAgentExcessLogs { get; set; }

        public int MaximumLogNumberPerAgent { get; set; }

        public bool EnableDeleteOldLogs { get; set; }

        public int MaximumLogAgeInDays { get; set; }

        public int LogReadBufferSizeInBytes { get; set; }
    }
}
