/*
 * Adds, updates, changes the status of and deletes agent devices backed by S3-compatible cloud
 * storage accounts, saving each change at once. Validation problems are gathered into a
 * ValidationFault and thrown as FaultException<ValidationFault>. Update, status change and delete
 * each begin with ValidateExistingDevice, which loads the stored device with its storage account
 * and checks that it exists and belongs to the caller's agent. Results are service models mapped
 * from the saved entity.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Localization;
using ManagementServer.Service.BLL.EqualityComparers;
using ManagementServer.Service.BLL.Models.Agent.Devices;
using AgentAmazonS3CompatibleDevice = ManagementServer.Service.BLL.Models.Agent.Devices.AgentAmazonS3CompatibleDevice;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;

namespace ManagementServer.Service.BLL.Repository
{
    public class AgentAmazonS3CompatibleDeviceRepository : BaseAgentDeviceRepository<AgentAmazonS3CompatibleDevice>
    {
        private readonly ManagementServerDatabase context;
        private readonly IMapper mappingEngine;
        private readonly DeviceComparer deviceComparer;

        public AgentAmazonS3CompatibleDeviceRepository(ManagementServerDatabase context, IMapper mappingEngine, DeviceComparer deviceComparer)
        {
            this.context = context;
            this.mappingEngine = mappingEngine;
            this.deviceComparer = deviceComparer;
        }

        public override AgentAmazonS3CompatibleDevice AddDevice(AgentAmazonS3CompatibleDevice newDevice)
        {
            // The agent check and the account check both run before anything is thrown, so one
            // fault can carry both details. A null account id skips the account check.
            var validationFault = new ValidationFault();
            if (!context.agents.Any(x => x.AgentId == newDevice.AgentId))
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDoesNotExist, "AgentAmazonS3CompatibleDevice", "AgentDoesNotExist"));
            }

            Database.Model.AmazonS3CompatibleCloudStorageAccount amazonS3CompatibleCloudStorageAccount = null;
            if (newDevice.AmazonS3CompatibleCloudStorageAccountId.HasValue)
            {
                amazonS3CompatibleCloudStorageAccount = context.AmazonS3CompatibleCloudStorageAccounts.SingleOrDefault(x => x.AmazonS3CompatibleCloudStorageAccountId == newDevice.AmazonS3CompatibleCloudStorageAccountId);
                if (amazonS3CompatibleCloudStorageAccount == null)
                {
                    validationFault.Details.Add(new ValidationDetail(LocalizedText.AmazonS3CompatibleCloudStorageAccountDoesNotExist, "AmazonS3CompatibleCloudStorageAccount",
                        "AmazonS3CompatibleCloudStorageAccountDoesNotExist"));
                }
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            var deviceToAdd = mappingEngine.Map<AgentAmazonS3CompatibleDevice, Database.Model.AgentAmazonS3CompatibleDevice>(newDevice);
            context.AgentAmazonS3CompatibleDevices.Add(deviceToAdd);
            context.SaveChanges();
            // Attaches the account loaded earlier so the returned model can include it; when no
            // account id was given, this stays null.
            deviceToAdd.AmazonS3CompatibleCloudStorageAccount = amazonS3CompatibleCloudStorageAccount;
            return mappingEngine.Map<Database.Model.AgentAmazonS3CompatibleDevice, AgentAmazonS3CompatibleDevice>(deviceToAdd);
        }

        public override AgentAmazonS3CompatibleDevice UpdateDevice(AgentAmazonS3CompatibleDevice deviceToUpdate)
        {
            var existingDevice = ValidateExistingDevice(deviceToUpdate);
            // Saves the stored account id before the incoming model is mapped over the entity, so
            // it can be put back afterwards.
            var existingCloudStorageAmazonDeviceAccountId = existingDevice.AmazonS3CompatibleCloudStorageAccountId;
            var convertedExistingDevice = mappingEngine.Map<Database.Model.AgentAmazonS3CompatibleDevice, AgentAmazonS3CompatibleDevice>(existingDevice);
            // Copies the stored id onto the incoming model, so the comparison and the later
            // mapping both use the id that is in the database.
            deviceToUpdate.AgentDeviceId = convertedExistingDevice.AgentDeviceId;
            // When DeviceComparer reports no difference, nothing is written and the stored device
            // is returned as mapped.
            if (!deviceComparer.AreEqual(convertedExistingDevice, deviceToUpdate))
            {
                mappingEngine.Map(deviceToUpdate, existingDevice);
                // Restores the saved account id, so this method never changes which account a
                // device is linked to.
                existingDevice.AmazonS3CompatibleCloudStorageAccountId = existingCloudStorageAmazonDeviceAccountId;
                // A device linked to an account always has its quota cleared: with account 5 and
                // an incoming quota of 100, it is saved with account 5 and a null
                // QuotaInGigabytes.
                if (existingDevice.AmazonS3CompatibleCloudStorageAccountId != null)
                {
                    existingDevice.QuotaInGigabytes = null;
                }

                context.SaveChanges();
                // Maps again after saving, so the returned model shows the stored values.
                convertedExistingDevice = mappingEngine.Map<Database.Model.AgentAmazonS3CompatibleDevice, AgentAmazonS3CompatibleDevice>(existingDevice);
            }

            return convertedExistingDevice;
        }

        public override AgentAmazonS3CompatibleDevice UpdateDeviceStatus(AgentAmazonS3CompatibleDevice device, string deviceStatusType, string deviceStatus)
        {
            var existingDevice = ValidateExistingDevice(device);
            // Status fields are written without comparing them first, and the timestamp is set to
            // the current UTC time on every call.
            existingDevice.DeviceStatus = deviceStatus;
            existingDevice.DeviceStatusType = deviceStatusType;
            existingDevice.DeviceStatusUpdated = DateTime.UtcNow;
            context.SaveChanges();
            return mappingEngine.Map<Database.Model.AgentAmazonS3CompatibleDevice, AgentAmazonS3CompatibleDevice>(existingDevice);
        }

        public override void DeleteDevice(AgentAmazonS3CompatibleDevice device)
        {
            // An unknown device or an agent mismatch throws here, before anything is removed.
            var existingDevice = ValidateExistingDevice(device);
            context.AgentAmazonS3CompatibleDevices.Remove(existingDevice);
            context.SaveChanges();
        }

        private Database.Model.AgentAmazonS3CompatibleDevice ValidateExistingDevice(AgentAmazonS3CompatibleDevice device)
        {
            // Matches on AgentDeviceId. SingleOrDefault gives null when nothing matches and throws
            // when more than one row matches.
            var existingDevice = context.AgentAmazonS3CompatibleDevices.Include(x => x.AmazonS3CompatibleCloudStorageAccount).SingleOrDefault(x => x.AgentAmazonS3CompatibleDeviceId == device.AgentDeviceId);

            var validationFault = new ValidationFault();
            // The checks run in order and exclude each other, so at most one detail is added to
            // the fault.
            if (existingDevice == null)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceDoesNotExist, "AgentAmazonS3CompatibleDevice", "AgentDeviceDoesNotExist"));
            }
            else if (existingDevice.AgentId != device.AgentId)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDeviceAgentIdMismatch, "AgentAmazonS3CompatibleDevice", "AgentDeviceAgentIdMismatch"));
            }
            else if (existingDevice.AgentAmazonS3CompatibleDeviceId != device.AgentDeviceId)
            {
                validationFault.Details.Add(
                    new ValidationDetail(LocalizedText.AgentDeviceIdMismatch, "AgentAmazonS3CompatibleDevice", "AgentDeviceIdMismatch"));
            }

            if (!validationFault.IsValid)
            {
                throw new FaultException<ValidationFault>(validationFault);
            }

            return existingDevice;
        }
    }
}
