/*
 * Persistence for an agent's devices: a base contract working on AgentDevice, and a generic one
 * that adds the same operations typed to one subclass.
 */
using System.Collections.Generic;

using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Repository
{
    public interface IAgentDeviceRepository
    {
        // Methods
        AgentDevice AddDevice(AgentDevice device, bool throwException);

        AgentDevice UpdateDevice(AgentDevice device);

        void DeleteDevice(AgentDevice device);

        AgentDevice UpdateDeviceStatus(AgentDevice device, string deviceStatusType, string deviceStatus);

        /// <summary>
        /// Lists the devices of one agent by its id.
        /// </summary>
        List<AgentDevice> GetAgentDevices(long agentId);
    }

    /// <summary>
    /// The typed AddDevice has no throwException flag; that choice exists only on the base
    /// overload.
    /// </summary>
    public interface IAgentDeviceRepository<T> : IAgentDeviceRepository where T : AgentDevice
    {
        // Methods
        T AddDevice(T device);

        T UpdateDevice(T device);

        void DeleteDevice(T device);

        T UpdateDeviceStatus(T device, string deviceStatusType, string deviceStatus);
    }
}
