/*
 * Adds, updates, sets status on and deletes an agent's system devices, storing them as
 * agent_system_devices rows and mapping to and from AgentSystemDevice with AutoMapper. Each
 * operation on an existing device first calls ValidateExistingDevice, which loads the row by
 * device id and throws FaultException<ValidationFault> if it is missing or linked to a different
 * agent. Each write is saved at once, and UpdateDevice writes only when DeviceComparer finds a
 * difference.
 */
using AutoMapper;
using FluentValidation.Results;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ManagementServer.Database.Model.Localization;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.EqualityComparers;

namespace ManagementServer.Service.BLL.Repository
{
    public class AgentSystemDeviceRepository : BaseAgentDeviceRepository<AgentSystemDevice>
    {
        private readonly ManagementServerDatabase context;
        private readonly IMapper mappingEngine;
        /// <summary>
        /// Decides in UpdateDevice whether the incoming device differs from the stored one enough
        /// to need a write.
        /// </summary>
        private readonly DeviceComparer deviceComparer;

        public AgentSystemDeviceRepository(ManagementServerDatabase context, IMapper mappingEngine, DeviceComparer deviceComparer)
        {
            this.context = context;
            this.mappingEngine = mappingEngine;
            this.deviceComparer = deviceComparer;
        }

        public override AgentSystemDevice AddDevice(AgentSystemDevice deviceToAdd)
        {
            var validationFault = new ValidationFault();

            // A device can only be added to an existing agent; otherwise a fault with the
            // AgentDoesNotExist detail is thrown before anything is added.
            if (!context.agents.Any(x => x.AgentId == deviceToAdd.AgentId))
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDoesNotExist, "AgentSystemDevice", "AgentDoesNotExist"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            var deviceToAddEntity = mappingEngine.Map<AgentSystemDevice, agent_system_devices>(deviceToAdd);
            context.agent_system_devices.Add(deviceToAddEntity);

            context.SaveChanges();
            // The result is mapped from the entity after saving, so values Entity Framework fills
            // in on save appear in the returned device.
            return mappingEngine.Map<agent_system_devices, AgentSystemDevice>(deviceToAddEntity);
        }

        public override AgentSystemDevice UpdateDevice(AgentSystemDevice deviceToUpdate)
        {
            var existingDeviceEntity = ValidateExistingDevice(deviceToUpdate);
            var existingDevice = mappingEngine.Map<agent_system_devices, AgentSystemDevice>(existingDeviceEntity);

            // The stored id is copied onto the incoming device, so the comparison and the later
            // map both use the id of the existing row.
            deviceToUpdate.AgentDeviceId = existingDevice.AgentDeviceId;

            // When the comparer finds no difference, nothing is written and the stored values are
            // returned unchanged.
            if (!deviceComparer.AreEqual(existingDevice, deviceToUpdate))
            {
                // Mapping onto the tracked entity lets SaveChanges write the changed columns.
                mappingEngine.Map(deviceToUpdate, existingDeviceEntity);
                context.SaveChanges();

                existingDevice = mappingEngine.Map<agent_system_devices, AgentSystemDevice>(existingDeviceEntity);
            }

            return existingDevice;
        }

        public override AgentSystemDevice UpdateDeviceStatus(AgentSystemDevice device, string deviceStatusType, string deviceStatus)
        {
            var deviceEntity = ValidateExistingDevice(device);

            // Status, type and a fresh UTC timestamp are written even when the status text is
            // unchanged.
            deviceEntity.DeviceStatus = deviceStatus;
            deviceEntity.DeviceStatusType = deviceStatusType;
            deviceEntity.DeviceStatusUpdated = DateTime.UtcNow;

            context.SaveChanges();
            return mappingEngine.Map<agent_system_devices, AgentSystemDevice>(deviceEntity);
        }

        public override void DeleteDevice(AgentSystemDevice device)
        {
            var deviceEntity = this.ValidateExistingDevice(device);

            context.agent_system_devices.Remove(deviceEntity);
            context.SaveChanges();
        }

        private agent_system_devices ValidateExistingDevice(AgentSystemDevice device)
        {
            var validationFault = new ValidationFault();
            var existingAgentDatabaseDevice = context.agent_system_devices.SingleOrDefault(x => x.AgentSystemDeviceId == device.AgentDeviceId);

            if (existingAgentDatabaseDevice == null)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceDoesNotExist, "AgentSystemDevice", "AgentDeviceDoesNotExist"));
            }
            else if (existingAgentDatabaseDevice.AgentId != device.AgentId)
            {
                // A device id that belongs to another agent is rejected, so a caller cannot change
                // or delete a device through the wrong agent.
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceAgentIdMismatch, "AgentSystemDevice", "AgentDeviceAgentIdMismatch"));
            }
            else if (existingAgentDatabaseDevice.AgentSystemDeviceId != device.AgentDeviceId)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceIdMismatch, "AgentSystemDevice", "AgentDeviceIdMismatch"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            return existingAgentDatabaseDevice;
        }
    }
}
