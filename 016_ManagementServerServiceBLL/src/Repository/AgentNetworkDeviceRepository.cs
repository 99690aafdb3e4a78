/*
 * Adds, updates, changes the status of and deletes agent network devices, mapping between the
 * service model AgentNetworkDevice and the database entity agent_network_devices. Every write path
 * validates first and reports problems by throwing a FaultException carrying a ValidationFault.
 * The update, status and delete paths all go through ValidateExistingDevice, which loads the
 * stored row by id and checks that it belongs to the caller's agent. Changes are committed with
 * SaveChanges on the context passed to the constructor.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Localization;
using ManagementServer.Service.BLL.EqualityComparers;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using System;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;

namespace ManagementServer.Service.BLL.Repository
{
    public class AgentNetworkDeviceRepository : BaseAgentDeviceRepository<AgentNetworkDevice>
    {
        private readonly ManagementServerDatabase context;
        private readonly IMapper mappingEngine;
        /// <summary>
        /// Lets UpdateDevice skip the mapping and save when the incoming device matches the stored
        /// one.
        /// </summary>
        private readonly DeviceComparer deviceComparer;

        public AgentNetworkDeviceRepository(ManagementServerDatabase context, IMapper mappingEngine, DeviceComparer deviceComparer)
        {
            this.context = context;
            this.mappingEngine = mappingEngine;
            this.deviceComparer = deviceComparer;
        }

        public override AgentNetworkDevice AddDevice(AgentNetworkDevice deviceToAdd)
        {
            // The only check here is that the owning agent exists; a missing agent yields a single
            // AgentDoesNotExist detail.
            var validationFault = new ValidationFault();
            if (!this.context.agents.Any(x => x.AgentId == deviceToAdd.AgentId))
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDoesNotExist, "AgentNetworkDevice", "AgentDoesNotExist"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            agent_network_devices device = this.mappingEngine.Map<AgentNetworkDevice, agent_network_devices>(deviceToAdd);
            // Created and LastModified get the same UTC instant on insert.
            device.Created = device.LastModified = DateTime.UtcNow;

            this.context.agent_network_devices.Add(device);
            _ = this.context.SaveChanges();
            // After the save, the cached agent_network_devices data is cleared; the other write
            // methods in this class do not do this.
            DatabaseConfiguration.ClearCache<agent_network_devices>();

            // Mapping back from the saved entity returns any values the database filled in, such
            // as a generated id.
            return this.mappingEngine.Map<agent_network_devices, AgentNetworkDevice>(device);
        }

        public override AgentNetworkDevice UpdateDevice(AgentNetworkDevice deviceToUpdate)
        {
            agent_network_devices existingDevice = this.ValidateExistingDevice(deviceToUpdate);

            AgentNetworkDevice existingAgentDevice = this.mappingEngine.Map<agent_network_devices, AgentNetworkDevice>(existingDevice);
            // The id is copied from the stored row, so the comparison and the later mapping use
            // the stored id.
            deviceToUpdate.AgentDeviceId = existingAgentDevice.AgentDeviceId;

            // If the comparer reports no difference, nothing is written and the stored device is
            // returned as it is.
            if (!this.deviceComparer.AreEqual(existingAgentDevice, deviceToUpdate))
            {
                // Mapping onto the entity the context is tracking is what makes SaveChanges write
                // the changed columns.
                _ = this.mappingEngine.Map(deviceToUpdate, existingDevice);
                _ = this.context.SaveChanges();

                existingAgentDevice = this.mappingEngine.Map<agent_network_devices, AgentNetworkDevice>(existingDevice);
            }

            return existingAgentDevice;
        }

        public override AgentNetworkDevice UpdateDeviceStatus(AgentNetworkDevice device, string deviceStatusType, string deviceStatus)
        {
            agent_network_devices existingDevice = this.ValidateExistingDevice(device);

            // A device waiting for deletion is removed once a Success status arrives; for example,
            // DeleteDevicePending plus Success deletes the row, while DeleteDevicePending plus any
            // other type only overwrites the status fields.
            if (existingDevice.DeviceStatusType == DeviceStatusType.DeleteDevicePending && deviceStatusType == DeviceStatusType.Success)
            {
                _ = this.context.agent_network_devices.Remove(existingDevice);
            }
            else
            {
                existingDevice.DeviceStatus = deviceStatus;
                existingDevice.DeviceStatusType = deviceStatusType;
                existingDevice.DeviceStatusUpdated = DateTime.UtcNow;
            }

            _ = this.context.SaveChanges();

            // On the removal path this maps the removed entity, so the caller still gets the
            // device's last values.
            return this.mappingEngine.Map<agent_network_devices, AgentNetworkDevice>(existingDevice);
        }

        public override void DeleteDevice(AgentNetworkDevice device)
        {
            // Validation runs first, so a missing target or one owned by another agent raises a
            // fault before the lookup by id.
            _ = this.ValidateExistingDevice(device);

            // Single throws if no row, or more than one row, matches this agent and id.
            agent_network_devices networkDevice = this.context.agent_network_devices.Single(x => x.AgentId == device.AgentId && x.AgentNetworkDeviceId == device.AgentDeviceId);
            _ = this.context.agent_network_devices.Remove(networkDevice);
            _ = this.context.SaveChanges();
        }

        private agent_network_devices ValidateExistingDevice(AgentNetworkDevice device)
        {
            // SingleOrDefault throws if more than one row has this id.
            agent_network_devices existingDevice = this.context.agent_network_devices.SingleOrDefault(x => x.AgentNetworkDeviceId == device.AgentDeviceId);

            var validationFault = new ValidationFault();
            // The checks run in order and only the first failing one adds a detail, so the fault
            // carries exactly one reason.
            if (existingDevice == null)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceDoesNotExist, "AgentNetworkDevice", "AgentDeviceDoesNotExist"));
            }
            else if (existingDevice.AgentId != device.AgentId)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceAgentIdMismatch, "AgentNetworkDevice", "AgentDeviceAgentIdMismatch"));
            }
            else if (existingDevice.AgentNetworkDeviceId != device.AgentDeviceId)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceIdMismatch, "AgentNetworkDevice", "AgentDeviceIdMismatch"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            // When this line is reached, the row exists and belongs to the caller's agent.
            return existingDevice;
        }
    }
}
