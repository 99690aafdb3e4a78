/*
 * Bundles an agent's operating system information, application information and device list; the
 * constructor sets Devices to an empty list, so a new instance never starts with a null list.
 */
using System.Collections.Generic;

namespace ManagementServer.Service.BLL
{
    public class AgentSettings
    {
        public AgentSettings()
        {
            Devices = new List<AgentDevice>();
        }

        public OperatingSystemInformation OperatingSystemInformation { get; set; }

        public ApplicationInformation ApplicationInformation { get; set; }

        public List<AgentDevice> Devices { get; set; }
    }
}
