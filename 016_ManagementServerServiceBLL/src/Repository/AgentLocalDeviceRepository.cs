/*
 * Manages agent-owned local devices, converting between the service model and the database entity
 * of the same name with AutoMapper, and saves each change through the shared context before
 * returning. Adding requires the owning agent to exist, stamps the creation and modification times
 * and clears a cache for the entity type afterwards. Updating, changing status and deleting all
 * start from ValidateExistingDevice. It loads the tracked row by id and throws a FaultException
 * with a ValidationFault when the row is absent or owned by another agent. An update is written
 * only when the comparer reports a difference.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Localization;
using ManagementServer.Service.BLL.EqualityComparers;
using ManagementServer.Service.BLL.Models.Agent.Devices;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using System;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;
using AgentLocalDevice = ManagementServer.Service.BLL.Models.Agent.Devices.AgentLocalDevice;
using AgentLocalDeviceEntity = ManagementServer.Database.Model.AgentLocalDevice;

namespace ManagementServer.Service.BLL.Repository
{
    public class AgentLocalDeviceRepository : BaseAgentDeviceRepository<AgentLocalDevice>
    {
        private readonly ManagementServerDatabase context;
        private readonly IMapper mappingEngine;
        private readonly DeviceComparer deviceComparer;

        public AgentLocalDeviceRepository(ManagementServerDatabase context, IMapper mappingEngine, DeviceComparer deviceComparer)
        {
            this.context = context;
            this.mappingEngine = mappingEngine;
            this.deviceComparer = deviceComparer;
        }

        public override AgentLocalDevice AddDevice(AgentLocalDevice deviceToAdd)
        {
            var validationFault = new ValidationFault();
            // An AgentId with no matching agent stops the add with a fault before anything is
            // mapped or tracked.
            if (!this.context.agents.Any(x => x.AgentId == deviceToAdd.AgentId))
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDoesNotExist, "AgentLocalDevice", "AgentDoesNotExist"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            AgentLocalDeviceEntity device = this.mappingEngine.Map<AgentLocalDevice, AgentLocalDeviceEntity>(deviceToAdd);
            // Both timestamps come from a single UtcNow read, so a new row starts with Created
            // equal to LastModified.
            device.Created = device.LastModified = DateTime.UtcNow;

            this.context.AgentLocalDevices.Add(device);
            _ = this.context.SaveChanges();
            // Runs only after SaveChanges succeeds; if the save throws, the cache is left as it
            // was.
            DatabaseConfiguration.ClearCache<AgentLocalDeviceEntity>();

            return this.mappingEngine.Map<AgentLocalDeviceEntity, AgentLocalDevice>(device);
        }

        public override AgentLocalDevice UpdateDevice(AgentLocalDevice deviceToUpdate)
        {
            AgentLocalDeviceEntity existingDevice = this.ValidateExistingDevice(deviceToUpdate);

            AgentLocalDevice existingAgentDevice = this.mappingEngine.Map<AgentLocalDeviceEntity, AgentLocalDevice>(existingDevice);
            // Assigns the stored id onto the incoming object, so the comparer below judges only
            // the other fields.
            deviceToUpdate.AgentDeviceId = existingAgentDevice.AgentDeviceId;

            if (!this.deviceComparer.AreEqual(existingAgentDevice, deviceToUpdate))
            {
                // Mapping into the existing tracked entity, rather than creating a new one, makes
                // SaveChanges update the existing row.
                _ = this.mappingEngine.Map(deviceToUpdate, existingDevice);
                _ = this.context.SaveChanges();

                existingAgentDevice = this.mappingEngine.Map<AgentLocalDeviceEntity, AgentLocalDevice>(existingDevice);
            }

            return existingAgentDevice;
        }

        public override AgentLocalDevice UpdateDeviceStatus(AgentLocalDevice device, string deviceStatusType, string deviceStatus)
        {
            AgentLocalDeviceEntity existingDevice = this.ValidateExistingDevice(device);

            // The status fields are overwritten without any comparison. Each call therefore saves
            // and refreshes DeviceStatusUpdated, even when the status text is unchanged.
            existingDevice.DeviceStatus = deviceStatus;
            existingDevice.DeviceStatusType = deviceStatusType;
            existingDevice.DeviceStatusUpdated = DateTime.UtcNow;

            _ = this.context.SaveChanges();

            return this.mappingEngine.Map<AgentLocalDeviceEntity, AgentLocalDevice>(existingDevice);
        }

        public override void DeleteDevice(AgentLocalDevice device)
        {
            AgentLocalDeviceEntity existingDevice = this.ValidateExistingDevice(device);

            // Removal goes through the entity returned by validation, so the deleted row is
            // exactly the one whose id and agent were checked.
            _ = this.context.AgentLocalDevices.Remove(existingDevice);
            _ = this.context.SaveChanges();
        }

        private AgentLocalDeviceEntity ValidateExistingDevice(AgentLocalDevice device)
        {
            AgentLocalDeviceEntity existingDevice = this.context.AgentLocalDevices.SingleOrDefault(x => x.AgentLocalDeviceId == device.AgentDeviceId);

            var validationFault = new ValidationFault();
            // Only the first failing condition is recorded. For example, an id that exists under
            // agent 7 but is requested with AgentId 3 yields a single AgentDeviceAgentIdMismatch
            // detail.
            if (existingDevice == null)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceDoesNotExist, "AgentLocalDevice", "AgentDeviceDoesNotExist"));
            }
            else if (existingDevice.AgentId != device.AgentId)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceAgentIdMismatch, "AgentLocalDevice", "AgentDeviceAgentIdMismatch"));
            }
            else if (existingDevice.AgentLocalDeviceId != device.AgentDeviceId)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceIdMismatch, "AgentLocalDevice", "AgentDeviceIdMismatch"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            return existingDevice;
        }
    }
}
