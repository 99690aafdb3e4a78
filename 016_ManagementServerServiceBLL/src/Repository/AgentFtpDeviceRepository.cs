/*
 * Creates, updates, sets the status of and deletes FTP devices that belong to agents. It converts
 * between the service AgentFtpDevice model and the agent_ftp_devices entity with the injected
 * AutoMapper instance, and each change is saved through the shared context within the same call.
 * Update, status update and delete first call ValidateExistingDevice, which loads the tracked row
 * and throws a FaultException carrying a ValidationFault when the row is missing or belongs to
 * another agent. Add instead checks that the owning agent exists.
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
    public class AgentFtpDeviceRepository : BaseAgentDeviceRepository<AgentFtpDevice>
    {
        /// <summary>
        /// Entities loaded from this context stay tracked, so the later SaveChanges calls persist
        /// changes made to them.
        /// </summary>
        private readonly ManagementServerDatabase context;
        private readonly IMapper mappingEngine;
        private readonly DeviceComparer deviceComparer;

        public AgentFtpDeviceRepository(ManagementServerDatabase context, IMapper mappingEngine, DeviceComparer deviceComparer)
        {
            this.context = context;
            this.mappingEngine = mappingEngine;
            this.deviceComparer = deviceComparer;
        }

        public override AgentFtpDevice AddDevice(AgentFtpDevice deviceToAdd)
        {
            // Failures are collected as details on a fault and thrown together. An AgentId that
            // matches no agent therefore reaches the caller as a ValidationFault rather than a
            // database error.
            var validationFault = new ValidationFault();
            if (!this.context.agents.Any(x => x.AgentId == deviceToAdd.AgentId))
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDoesNotExist, "AgentFtpDevice", "AgentDoesNotExist"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            agent_ftp_devices device = this.mappingEngine.Map<AgentFtpDevice, agent_ftp_devices>(deviceToAdd);

            this.context.agent_ftp_devices.Add(device);
            _ = this.context.SaveChanges();

            // The result is mapped from the entity after saving, not echoed from the input, so it
            // reflects what was stored.
            return this.mappingEngine.Map<agent_ftp_devices, AgentFtpDevice>(device);
        }

        public override AgentFtpDevice UpdateDevice(AgentFtpDevice deviceToUpdate)
        {
            agent_ftp_devices existingDevice = this.ValidateExistingDevice(deviceToUpdate);

            AgentFtpDevice existingAgentDevice = this.mappingEngine.Map<agent_ftp_devices, AgentFtpDevice>(existingDevice);
            // Copies the stored id onto the caller's object, which changes that object, so the
            // comparison below is decided by the other fields only.
            deviceToUpdate.AgentDeviceId = existingAgentDevice.AgentDeviceId;

            // When nothing differs, no write happens and the stored state is returned. Otherwise
            // the request is mapped onto the tracked entity in place and saved.
            if (!this.deviceComparer.AreEqual(existingAgentDevice, deviceToUpdate))
            {
                _ = this.mappingEngine.Map(deviceToUpdate, existingDevice);
                _ = this.context.SaveChanges();

                existingAgentDevice = this.mappingEngine.Map<agent_ftp_devices, AgentFtpDevice>(existingDevice);
            }

            return existingAgentDevice;
        }

        public override AgentFtpDevice UpdateDeviceStatus(AgentFtpDevice device, string deviceStatusType, string lastStatusFromDevice)
        {
            agent_ftp_devices existingDevice = this.ValidateExistingDevice(device);

            existingDevice.DeviceStatus = lastStatusFromDevice;
            existingDevice.DeviceStatusType = deviceStatusType;
            // The status time is stamped by the server in UTC and is not taken from the caller.
            existingDevice.DeviceStatusUpdated = DateTime.UtcNow;

            _ = this.context.SaveChanges();

            return this.mappingEngine.Map<agent_ftp_devices, AgentFtpDevice>(existingDevice);
        }

        public override void DeleteDevice(AgentFtpDevice device)
        {
            agent_ftp_devices existingDevice = this.ValidateExistingDevice(device);

            _ = this.context.agent_ftp_devices.Remove(existingDevice);
            _ = this.context.SaveChanges();
        }

        private agent_ftp_devices ValidateExistingDevice(AgentFtpDevice device)
        {
            var validationFault = new ValidationFault();

            // SingleOrDefault returns null when no row has this id and throws if more than one row
            // does.
            agent_ftp_devices existingDevice = this.context.agent_ftp_devices.SingleOrDefault(x => x.AgentFtpDeviceId == device.AgentDeviceId);
            // The checks form an else-if chain, so at most one detail is recorded: a missing
            // device is reported first, then a device that exists but belongs to a different
            // agent.
            if (existingDevice == null)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceDoesNotExist, "AgentFtpDevice", "AgentDeviceDoesNotExist"));
            }
            else if (existingDevice.AgentId != device.AgentId)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceAgentIdMismatch, "AgentFtpDevice", "AgentDeviceAgentIdMismatch"));
            }
            else if (existingDevice.AgentFtpDeviceId != device.AgentDeviceId)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceIdMismatch, "AgentFtpDevice", "AgentDeviceIdMismatch"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            return existingDevice;
        }
    }
}
