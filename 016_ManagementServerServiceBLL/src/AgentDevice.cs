/*
 * Abstract base for agent devices that holds their identity, status, size and timestamp data,
 * while each subclass supplies its own type code. Self-validation checks the device name, and
 * IsDeviceStatusModified compares status timestamps with a newer copy.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using ManagementServer.Database.Model.Localization;
using System.Runtime.Serialization;
using ManagementServer.Service.BLL.Models.Agent.Devices;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// KnownType lets a data contract serializer accept each listed subclass wherever AgentDevice
    /// is declared, and HasSelfValidation makes Enterprise Library call Validate.
    /// </summary>
    [HasSelfValidation]
    [KnownType(typeof(AgentXspDevice))]
    [KnownType(typeof(AgentAmazonS3CompatibleDevice))]
    [KnownType(typeof(AgentAmazonS3Device))]
    [KnownType(typeof(AgentFtpDevice))]
    [KnownType(typeof(AgentLocalDevice))]
    [KnownType(typeof(AgentSystemDevice))]
    [KnownType(typeof(AgentNetworkDevice))]
    public abstract class AgentDevice
    {
        public abstract int GetDeviceType();
        public long? AgentId { get; set; }
        public long AgentDeviceId { get; set; }
        public string Name { get; set; }
        public string DeviceStatus { get; set; }
        public string DeviceStatusType { get; set; }
        public DateTime? DeviceStatusUpdated { get; set; }
        public DateTime Created { get; set; }
        public DateTime LastModified { get; set; }
        public long? Size { get; set; }
        public long? FreeSpace { get; set; }
        public string FileSystem { get; set; }
        public bool IsDeleted { get; set; }

        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            // A null, empty or whitespace-only name adds only the required error, so the length
            // check runs only for other names.
            if (string.IsNullOrWhiteSpace(Name))
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyRequired, "Device name"), typeof(AgentDevice), "DeviceName", "DeviceNameRequired", null));
            }
            else
            {
                // For example, a 100-character name fails with DeviceNameLength.
                if (Name.Length == 0 || Name.Length > 99)
                    results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyLength, "Device name", 1, 99), typeof(AgentDevice), "DeviceName", "DeviceNameLength", null));
            }
        }

        /// <summary>
        /// True only if latestDevice has a status time and this one has none or an earlier one. For
        /// example, stored 10:00 and latest 10:05 give true, while equal times give false.
        /// </summary>
        public bool IsDeviceStatusModified(AgentDevice latestDevice)
        {
            if (!latestDevice.DeviceStatusUpdated.HasValue) return false;
            if (!DeviceStatusUpdated.HasValue) return true;
            if (latestDevice.DeviceStatusUpdated.HasValue && DeviceStatusUpdated.HasValue)
            {
                if (latestDevice.DeviceStatusUpdated.Value > DeviceStatusUpdated.Value) return true;
                else return false;
            }
            else return false;
        }
    }
}
