/*
 * Links a device record to its agent, with text status fields and creation and last-update
 * timestamps.
 */
using System;

namespace ManagementServer.Web.Common.Models.Agents.Devices
{
    public interface IAgentDevice
    {
        long AgentDeviceId { get; set; }
        long AgentId { get; set; }
        string Status { get; set; }
        string StatusType { get; set; }
        DateTime Created { get; set; }
        DateTime LastUpdated { get; set; }
    }
}
