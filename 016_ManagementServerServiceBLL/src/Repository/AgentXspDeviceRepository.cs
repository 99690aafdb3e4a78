/*
 * Keeps agent XSP device rows in the ManagementServerDatabase context in step with the
 * service-side AgentXspDevice objects, using the AutoMapper IMapper to convert in both directions.
 * Inputs are checked first, and every rejected check is raised as a FaultException carrying a
 * ValidationFault, before anything is written. The update, status and delete paths all start from
 * ValidateExistingDevice, which returns the tracked row that they then change or remove. Status
 * changes and deletes also set or clear the agent's backup client XSP account through the agent
 * repository before the single SaveChanges call.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Localization;
using ManagementServer.Service.BLL.EqualityComparers;
using ManagementServer.Service.BLL.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;

namespace ManagementServer.Service.BLL.Repository
{
    public class AgentXspDeviceRepository : BaseAgentDeviceRepository<AgentXspDevice>
    {
        /// <summary>
        /// Every read, add, remove and save here goes through this one context, so the changes made
        /// before a SaveChanges call are committed together.
        /// </summary>
        private readonly ManagementServerDatabase                               context;
        private readonly IMapper                                                mappingEngine;
        private readonly IAgentRepository                                       agentRepository;
        private readonly DeviceComparer                                         deviceComparer;

        #region CTors

        public AgentXspDeviceRepository(ManagementServerDatabase context,
                                        IMapper mappingEngine,
                                        IAgentRepository agentRepository,
                                        DeviceComparer deviceComparer)
        {
            this.context         = context;
            this.mappingEngine   = mappingEngine;
            this.agentRepository = agentRepository;
            this.deviceComparer  = deviceComparer;
        }

        #endregion

        public override AgentXspDevice AddDevice(AgentXspDevice deviceToAdd)
        {
            // Both checks add to the same fault before it is thrown, so a caller can learn about a
            // missing agent and an existing device in one reply.
            var validationFault = new ValidationFault();

            if (!context.agents.Any(x => x.AgentId == deviceToAdd.AgentId))
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDoesNotExist,
                                                                 "AgentXspDevice",
                                                                 "AgentDoesNotExist"));
            }

            // An agent may hold only one XSP device that is not flagged IsDeleted; rows with
            // IsDeleted set do not block a new add.
            if (context.agent_xsp_devices.Any(x => x.AgentId == deviceToAdd.AgentId && !x.IsDeleted))
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentXspDeviceExists,
                                                                 "AgentXspDevice",
                                                                 "AgentXspDeviceExists"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            var deviceDataModel = mappingEngine.Map<AgentXspDevice, agent_xsp_devices>(deviceToAdd);

            // Created and LastModified get the same UTC timestamp so a new row starts with equal
            // values.
            deviceDataModel.Created = deviceDataModel.LastModified = DateTime.UtcNow;
            context.agent_xsp_devices.Add(deviceDataModel);
            context.SaveChanges();

            // The saved entity is mapped back after SaveChanges, so the returned device carries
            // any values the save wrote to the tracked entity.
            return mappingEngine.Map<agent_xsp_devices, AgentXspDevice>(deviceDataModel);
        }

        public override AgentXspDevice UpdateDevice(AgentXspDevice deviceToUpdate)
        {
            var existingDeviceDataModel = ValidateExistingDevice(deviceToUpdate);
            var existingDevice          = mappingEngine.Map<agent_xsp_devices, AgentXspDevice>(existingDeviceDataModel);
            // The incoming id is set to the stored one so that the comparison below does not count
            // the id as a difference.
            deviceToUpdate.AgentDeviceId = existingDevice.AgentDeviceId;
            // When the comparer finds no difference, nothing is written and the stored device is
            // returned as it stands.
            if (!deviceComparer.AreEqual(existingDevice, deviceToUpdate))
            {
                // Mapping onto the tracked entity overwrites its fields in place, so change
                // tracking saves them without another Add or Attach.
                mappingEngine.Map(deviceToUpdate, existingDeviceDataModel);
                context.SaveChanges();

                existingDevice = mappingEngine.Map<agent_xsp_devices, AgentXspDevice>(existingDeviceDataModel);
            }

            return existingDevice;
        }

        public override AgentXspDevice UpdateDeviceStatus(AgentXspDevice device,
                                                          string deviceStatusType,
                                                          string deviceStatus)
        {
            var existingDevice = ValidateExistingDevice(device);
            // This test and the add check below both read DeviceStatusType. A
            // confirmed pending delete removes the row outright and returns null instead of a
            // device.
            if (existingDevice.DeviceStatusType == DeviceStatusType.DeleteDevicePending && deviceStatusType == DeviceStatusType.Success)
            {
                context.agent_xsp_devices.Remove(existingDevice);
                // Remove only marks the row until SaveChanges, so this database query can still
                // see it and has to exclude it by id. The account is cleared only when no other
                // non-deleted device remains for the agent.
                if (!context.agent_xsp_devices.Any(x => x.AgentId == device.AgentId && !x.IsDeleted && x.AgentXspDeviceId != existingDevice.AgentXspDeviceId))
                {
                    agentRepository.UpdateBackupClientXspAccount(existingDevice.AgentId, null);
                }
                context.SaveChanges();
                return null;
            }

            if(existingDevice.DeviceStatusType == DeviceStatusType.AddDevicePending && deviceStatusType == DeviceStatusType.Success)
            {
                // A confirmed pending add sets the agent's backup client XSP account to this
                // device's user name before the new status is stored.
                agentRepository.UpdateBackupClientXspAccount(existingDevice.AgentId, existingDevice.UserName);
            }

            // Any other pair of old and new status values simply records the status, its type and
            // a fresh UTC time.
            existingDevice.DeviceStatus        = deviceStatus;
            existingDevice.DeviceStatusType    = deviceStatusType;
            existingDevice.DeviceStatusUpdated = DateTime.UtcNow;

            context.SaveChanges();

            return mappingEngine.Map<agent_xsp_devices, AgentXspDevice>(existingDevice);
        }

        public override void DeleteDevice(AgentXspDevice device)
        {
            ValidateExistingDevice(device);

            // The row is loaded again by the id that the check above has already validated.
            var existingDeviceDataModel = context.agent_xsp_devices.Single(x => x.AgentXspDeviceId == device.AgentDeviceId);
            context.agent_xsp_devices.Remove(existingDeviceDataModel);

            // Unlike the pending-delete path, this clears the account without checking for other
            // devices, and the clear and the removal go out in the same SaveChanges call.
            agentRepository.UpdateBackupClientXspAccount(existingDeviceDataModel.AgentId, null);
            context.SaveChanges();
        }

        /// <summary>
        /// Returns the row still tracked by the context, so callers can change or remove it and
        /// then call SaveChanges.
        /// </summary>
        private agent_xsp_devices ValidateExistingDevice(AgentXspDevice device)
        {
            // SingleOrDefault yields null when no row has this id and throws if more than one
            // does.
            var existingDeviceDataModel = context.agent_xsp_devices.SingleOrDefault(x => x.AgentXspDeviceId == device.AgentDeviceId);

            var validationFault = new ValidationFault();
            // The checks form an else-if chain, so at most one detail is added. For example, a
            // stored row whose AgentId is 5, asked for with AgentId 7, is rejected as an agent id
            // mismatch.
            if (existingDeviceDataModel == null)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceDoesNotExist,
                                                                 "AgentXspDevice",
                                                                 "AgentDeviceDoesNotExist"));
            }
            else if (existingDeviceDataModel.AgentId != device.AgentId)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceAgentIdMismatch,
                                                                 "AgentXspDevice",
                                                                 "AgentDeviceAgentIdMismatch"));
            }
            else if (existingDeviceDataModel.AgentXspDeviceId != device.AgentDeviceId)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceIdMismatch,
                                                                 "AgentXspDevice",
                                                                 "AgentDeviceIdMismatch"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            return existingDeviceDataModel;
        }
    }
}
