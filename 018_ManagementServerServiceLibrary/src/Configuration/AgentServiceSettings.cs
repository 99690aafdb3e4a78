/*
 * Holds a TimeSpan timeout setting for agent service operations.
 */
using System;

namespace ManagementServer.Service.Library.Configuration
{
    public class AgentServiceSettings
    {
        public TimeSpan OperationTimeout { get; set; }
    }
}
