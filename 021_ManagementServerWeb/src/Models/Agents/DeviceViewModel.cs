/*
 * Flat read model for one agent device, holding its identity, kind, size and free space, file
 * system, status with its update time, and its creation and last-change times, with no validation.
 */
using System;
using System.Web.Mvc;

namespace ManagementServer.Web.Models.Agents
{
    public class DeviceViewModel
    {
        public long AgentDeviceId { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public long Size { get; set; }
        public long FreeSpace { get; set; }
        public string FileSystem { get; set; }
        public string StatusType { get; set; }
        public string Status { get; set; }
        public DateTime StatusUpdated { get; set; }
        public DateTime LastUpdated { get; set; }
        public DateTime Created { get; set; }
    }
}
