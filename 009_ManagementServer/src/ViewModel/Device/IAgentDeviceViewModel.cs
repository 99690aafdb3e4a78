/*
 * Describes a storage device on an agent for display and editing. It carries identity, file
 * system, size and free space, status and deletion state, and a link back to the owning agent's
 * view model.
 */
using ManagementServer.ViewModel.AgentsAndGroups;

namespace ManagementServer.ViewModel.Device
{
    public interface IAgentDeviceViewModel
    {
        AgentViewModel Agent { get; set; }
        long? AgentDeviceId { get; set; }
        bool CanDelete { get; set; }
        System.DateTime Created { get; set; }
        string FileSystem { get; set; }
        long? FreeSpace { get; set; }
        bool IsDeleted { get; set; }
        System.DateTime LastModified { get; set; }
        string DeviceStatus { get; set; }
        string DeviceStatusType { get; set; }
        System.DateTime? DeviceStatusUpdated { get; set; }
        string Name { get; set; }
        long? Size { get; set; }
        string DeviceType { get; set; }
        string ViewEditButtonContent { get; set; }
    }
}
