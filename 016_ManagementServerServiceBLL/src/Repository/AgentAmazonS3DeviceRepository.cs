/*
 * Stores, changes and deletes agent Amazon S3 device records in the ManagementServerDatabase
 * context. The mapper converts each record between the service-facing AgentAmazonS3Device and the
 * stored agent_amazons3_devices row. AddDevice checks that the owning agent exists. Update, status
 * update and delete first call ValidateExistingDevice, which loads the stored row and rejects an
 * unknown id or a different agent. A failed check throws a FaultException carrying a
 * ValidationFault before any save, and UpdateDevice skips saving when nothing changed.
 */
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;
using ManagementServer.Service.BLL.EqualityComparers;
using AutoMapper;
using ManagementServer.Database.Model;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using ManagementServer.Database.Model.Localization;

namespace ManagementServer.Service.BLL.Repository
{
    public class AgentAmazonS3DeviceRepository : BaseAgentDeviceRepository<AgentAmazonS3Device>
    {
        private readonly ManagementServerDatabase context;
        private readonly IMapper mappingEngine;
        private readonly DeviceComparer deviceComparer;
        /// <summary>
        /// All three dependencies are shared by every method, so rows loaded by
        /// ValidateExistingDevice are tracked by the same context that later saves them.
        /// </summary>
        public AgentAmazonS3DeviceRepository(ManagementServerDatabase context, IMapper mappingEngine, DeviceComparer deviceComparer)
        {
            this.context = context;
            this.mappingEngine = mappingEngine;
            this.deviceComparer = deviceComparer;
        }

        public override AgentAmazonS3Device AddDevice(AgentAmazonS3Device newDevice)
        {
            var validationFault = new ValidationFault();

            // Only the agent's existence is checked; the device's own fields go to the mapper
            // unvalidated.
            if (!context.agents.Any(x => x.AgentId == newDevice.AgentId))
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDoesNotExist, "AgentAmazonS3Device", "AgentDoesNotExist"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            agent_amazons3_devices amazons3Device = mappingEngine.Map<AgentAmazonS3Device, agent_amazons3_devices>(newDevice);

            context.agent_amazons3_devices.Add(amazons3Device);
            context.SaveChanges();
            DatabaseConfiguration.ClearCache<agent_amazons3_devices>();

            // Mapping back from the saved row lets the result carry values filled in by
            // SaveChanges, such as a generated key.
            return mappingEngine.Map<agent_amazons3_devices, AgentAmazonS3Device>(amazons3Device);

        }

        public override AgentAmazonS3Device UpdateDevice(AgentAmazonS3Device deviceToUpdate)
        {
            agent_amazons3_devices currentAgentAmazonS3Device = ValidateExistingDevice(deviceToUpdate);

            AgentAmazonS3Device currentDvc = mappingEngine.Map<agent_amazons3_devices, AgentAmazonS3Device>(currentAgentAmazonS3Device);
            // Takes the id from the stored record so that the comparison below depends on the
            // device's other fields.
            deviceToUpdate.AgentDeviceId = currentDvc.AgentDeviceId;

            // If the comparer reports no difference, nothing is mapped or saved and the stored
            // state is returned as is.
            if (!deviceComparer.AreEqual(deviceToUpdate, currentDvc))
            {
                // Maps onto the tracked row in place rather than creating a new one, so
                // SaveChanges writes the changed values to the existing record.
                mappingEngine.Map<AgentAmazonS3Device, agent_amazons3_devices>(deviceToUpdate, currentAgentAmazonS3Device);

                context.SaveChanges();

                // Re-reads the saved row so the caller receives the stored values, not its own
                // input.
                currentDvc = mappingEngine.Map<agent_amazons3_devices, AgentAmazonS3Device>(currentAgentAmazonS3Device);
            }

            return currentDvc;
        }

        public override AgentAmazonS3Device UpdateDeviceStatus(AgentAmazonS3Device device, string deviceStatusType, string deviceStatus)
        {
            agent_amazons3_devices deviceToUpdate = ValidateExistingDevice(device);
            deviceToUpdate.DeviceStatus = deviceStatus;
            deviceToUpdate.DeviceStatusType = deviceStatusType;
            // Every call saves and stamps a new UTC time, even when the status text is unchanged;
            // the comparer is not used here.
            deviceToUpdate.DeviceStatusUpdated = DateTime.UtcNow;
            context.SaveChanges();

            return mappingEngine.Map<agent_amazons3_devices, AgentAmazonS3Device>(deviceToUpdate);

        }

        public override void DeleteDevice(AgentAmazonS3Device device)
        {
            agent_amazons3_devices existingAgentAmazonS3Device = ValidateExistingDevice(device);

            context.agent_amazons3_devices.Remove(existingAgentAmazonS3Device);

            context.SaveChanges();
        }

        private agent_amazons3_devices ValidateExistingDevice(AgentAmazonS3Device device)
        {
            // SingleOrDefault returns null when no row has this id and throws if more than one
            // does.
            agent_amazons3_devices agentAmazonS3Device = context.agent_amazons3_devices.SingleOrDefault(x => x.AgentAmazonS3DeviceId == device.AgentDeviceId);

            var validationFault = new ValidationFault();

            if (agentAmazonS3Device == null)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceDoesNotExist, "AgentAmazonS3Device", "AgentDeviceDoesNotExist"));
            }
            else if (agentAmazonS3Device.AgentId != device.AgentId)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceAgentIdMismatch, "AgentAmazonS3Device", "AgentDeviceAgentIdMismatch"));
            }
            else if (agentAmazonS3Device.AgentAmazonS3DeviceId != device.AgentDeviceId)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceIdMismatch, "AgentAmazonS3Device", "AgentDeviceIdMismatch"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            return agentAmazonS3Device;
        }
    }
}
