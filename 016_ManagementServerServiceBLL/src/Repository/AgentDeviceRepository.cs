/*
 * Dispatches device operations for an agent to a per-type device repository chosen by an integer
 * device type, and reconciles the devices an agent reports against the devices stored for it.
 * Reads query the database context directly, one table per device type, and map rows into model
 * types with AutoMapper. RefreshAgentDevices first stamps the agent id on the reported devices and
 * folds reported network devices into stored local devices of the same name. It then adds, deletes
 * or re-pends, and updates devices one type at a time, and ends with a single SaveChanges. Every
 * per-type repository created here shares this instance's context, mapper and comparer, so that
 * final save commits whatever changes they left pending on the context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;
using AutoMapper;
using FluentValidation;
using FluentValidation.Results;
using ManagementServer.Common;
using ManagementServer.Common.Validation;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Localization;
using ManagementServer.Service.BLL.EqualityComparers;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Models.Agent;
using ManagementServer.Service.BLL.Models.Agent.Devices;
using ManagementServer.Service.BLL.Validation.Agents.Devices;
using Microsoft.Extensions.Logging;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using DeviceStatusType = ManagementServer.Common.DeviceStatusType;

namespace ManagementServer.Service.BLL.Repository
{
    /// <summary>
    /// Devices are matched by name, not by id, in both the add-time name check and the refresh, and
    /// the name check spans every device type of the agent.
    /// </summary>
    public class AgentDeviceRepository : IAgentDeviceRepository
    {
        /// <summary>
        /// Passed to every per-type repository built in GetAgentDeviceRepository;
        /// RefreshAgentDevices is the only method here that calls SaveChanges on it.
        /// </summary>
        private readonly ManagementServerDatabase context;
        private readonly IMapper mappingEngine;
        /// <summary>
        /// Used only to build the XSP repository.
        /// </summary>
        private readonly IAgentRepository agentRepository;
        /// <summary>
        /// Decides in the refresh update step whether reported settings differ from the stored
        /// ones, and is also handed to each per-type repository.
        /// </summary>
        private readonly DeviceComparer deviceComparer;
        private readonly ILogger<AgentDeviceRepository> logger;

        public AgentDeviceRepository(ManagementServerDatabase context, IMapper mappingEngine, IAgentRepository agentRepository, DeviceComparer deviceComparer, ILogger<AgentDeviceRepository> logger)
        {
            this.context = context;
            this.mappingEngine = mappingEngine;
            this.agentRepository = agentRepository;
            this.deviceComparer = deviceComparer;
            this.logger = logger;
        }

        /// <summary>
        /// The name check covers every device type of the agent. If a name already exists and
        /// throwException is false, the passed device is returned as it is and the per-type
        /// repository is never called.
        /// </summary>
        public AgentDevice AddDevice(AgentDevice device, bool throwException)
        {
            if (ValidateDeviceName(device, throwException))
            {
                return GetAgentDeviceRepository(device.GetDeviceType()).AddDevice(device, throwException);
            }

            return device;
        }

        /// <summary>
        /// Routed by the device's own type; an unknown type throws ArgumentOutOfRangeException from
        /// GetAgentDeviceRepository.
        /// </summary>
        public AgentDevice UpdateDevice(AgentDevice device)
        {
            return GetAgentDeviceRepository(device.GetDeviceType()).UpdateDevice(device);
        }

        /// <summary>
        /// Routed like UpdateDevice, so an unknown device type throws before anything is deleted.
        /// </summary>
        public void DeleteDevice(AgentDevice device)
        {
            GetAgentDeviceRepository(device.GetDeviceType()).DeleteDevice(device);
        }

        public AgentDevice UpdateDeviceStatus(AgentDevice device, string deviceStatusType, string deviceStatus)
        {
            return GetAgentDeviceRepository(device.GetDeviceType()).UpdateDeviceStatus(device, deviceStatusType, deviceStatus);
        }

        /// <summary>
        /// Loading the stored device first means a missing id throws before any status is written;
        /// the same deviceType value selects both the lookup table and the repository.
        /// </summary>
        public AgentDevice UpdateDeviceStatus(long agentId, int deviceType, long deviceId, string deviceStatusType, string deviceStatus)
        {
            AgentDevice device = this.GetAgentDeviceByDeviceId(agentId, deviceId, deviceType);
            return this.GetAgentDeviceRepository(deviceType).UpdateDeviceStatus(device, deviceStatusType, deviceStatus);
        }

        /// <summary>
        /// Each case filters on the agent id and that table's own device id. SingleOrDefault throws
        /// if more than one row matches. Only the S3-compatible case throws DeviceNotFoundException
        /// when no row matches; the other cases throw ArgumentException.
        /// </summary>
        public AgentDevice GetAgentDeviceByDeviceId(long agentId, long deviceId, int deviceType)
        {
            switch (deviceType)
            {
                case Common.DeviceTypes.AmazonS3Compatible:
                    var amazonS3CompatibleDevice = this.context.AgentAmazonS3CompatibleDevices.SingleOrDefault(x => x.AgentId == agentId && x.AgentAmazonS3CompatibleDeviceId == deviceId);
                    if (amazonS3CompatibleDevice == null)
                    {
                        throw new DeviceNotFoundException(Common.DeviceTypes.AmazonS3Compatible, deviceId);
                    }
                    return this.mappingEngine.Map<Database.Model.AgentAmazonS3CompatibleDevice, Models.Agent.Devices.AgentAmazonS3CompatibleDevice>(amazonS3CompatibleDevice);
                case Common.DeviceTypes.AmazonS3:
                    var amazonS3Device = this.context.agent_amazons3_devices.SingleOrDefault(x => x.AgentId == agentId && x.AgentAmazonS3DeviceId == deviceId);
                    if (amazonS3Device == null)
                    {
                        throw new ArgumentException("Device not found.");
                    }
                    return this.mappingEngine.Map<Database.Model.agent_amazons3_devices, AgentAmazonS3Device>(amazonS3Device);
                case Common.DeviceTypes.FTP:
                    var ftpDevice = this.context.agent_ftp_devices.SingleOrDefault(x => x.AgentId == agentId && x.AgentFtpDeviceId == deviceId);
                    if (ftpDevice == null)
                    {
                        throw new ArgumentException("Device not found.");
                    }
                    return this.mappingEngine.Map<Database.Model.agent_ftp_devices, AgentFtpDevice>(ftpDevice);
                case Common.DeviceTypes.Local:
                    var localDevice = this.context.AgentLocalDevices.SingleOrDefault(x => x.AgentId == agentId && x.AgentLocalDeviceId == deviceId);
                    if (localDevice == null)
                    {
                        throw new ArgumentException("Device not found.");
                    }
                    return this.mappingEngine.Map<Database.Model.AgentLocalDevice, Models.Agent.Devices.AgentLocalDevice>(localDevice);
                case Common.DeviceTypes.System:
                    var systemDevice = this.context.agent_system_devices.SingleOrDefault(x => x.AgentId == agentId && x.AgentSystemDeviceId == deviceId);
                    if (systemDevice == null)
                    {
                        throw new ArgumentException("Device not found.");
                    }
                    return this.mappingEngine.Map<Database.Model.agent_system_devices, AgentSystemDevice>(systemDevice);
                case Common.DeviceTypes.XSP:
                    var xspDevice = this.context.agent_xsp_devices.SingleOrDefault(x => x.AgentId == agentId && x.AgentXspDeviceId == deviceId);
                    if (xspDevice == null)
                    {
                        throw new ArgumentException("Device not found.");
                    }
                    return this.mappingEngine.Map<Database.Model.agent_xsp_devices, AgentXspDevice>(xspDevice);
                case Common.DeviceTypes.Network:
                    var networkDevice = this.context.agent_network_devices.SingleOrDefault(x => x.AgentId == agentId && x.AgentNetworkDeviceId == deviceId);
                    if (networkDevice == null)
                    {
                        throw new ArgumentException("Device not found.");
                    }
                    return this.mappingEngine.Map<Database.Model.agent_network_devices, AgentNetworkDevice>(networkDevice);
                default:
                    throw new ArgumentOutOfRangeException(nameof(deviceType), deviceType, "Unknown device type");
            }
        }

        /// <summary>
        /// Seven queries, one per table, appended in a fixed order: system, XSP, FTP, local, S3,
        /// S3-compatible, network. Only the S3-compatible query eager-loads its cloud storage
        /// account. An agent with no devices gets an empty list, not null.
        /// </summary>
        public List<AgentDevice> GetAgentDevices(long agentId)
        {
            var agentDevices = new List<AgentDevice>();
            agentDevices.AddRange(this.mappingEngine.Map<IEnumerable<Database.Model.agent_system_devices>, IEnumerable<AgentSystemDevice>>(this.context.agent_system_devices.Where(x => x.AgentId == agentId)));
            agentDevices.AddRange(this.mappingEngine.Map<IEnumerable<Database.Model.agent_xsp_devices>, IEnumerable<AgentXspDevice>>(this.context.agent_xsp_devices.Where(x => x.AgentId == agentId)));
            agentDevices.AddRange(this.mappingEngine.Map<IEnumerable<Database.Model.agent_ftp_devices>, IEnumerable<AgentFtpDevice>>(this.context.agent_ftp_devices.Where(x => x.AgentId == agentId)));
            agentDevices.AddRange(this.mappingEngine.Map<IEnumerable<Database.Model.AgentLocalDevice>, IEnumerable<Models.Agent.Devices.AgentLocalDevice>>(this.context.AgentLocalDevices.Where(x => x.AgentId == agentId)));
            agentDevices.AddRange(this.mappingEngine.Map<IEnumerable<Database.Model.agent_amazons3_devices>, IEnumerable<AgentAmazonS3Device>>(this.context.agent_amazons3_devices.Where(x => x.AgentId == agentId)));
            agentDevices.AddRange(this.mappingEngine.Map<IEnumerable<Database.Model.AgentAmazonS3CompatibleDevice>, IEnumerable<Models.Agent.Devices.AgentAmazonS3CompatibleDevice>>(this.context.AgentAmazonS3CompatibleDevices.Include(x => x.AmazonS3CompatibleCloudStorageAccount).Where(x => x.AgentId == agentId)));
            agentDevices.AddRange(this.mappingEngine.Map<IEnumerable<Database.Model.agent_network_devices>, IEnumerable<AgentNetworkDevice>>(this.context.agent_network_devices.Where(x => x.AgentId == agentId)));

            return agentDevices;
        }

        /// <summary>
        /// Changes the caller's list in place: every element gets this agent id, and matching
        /// network entries are replaced by stored local devices.
        /// </summary>
        public List<AgentDevice> RefreshAgentDevices(long agentId, List<AgentDevice> latestAgentDevices, bool areDeviceSettingsReadOnly, bool includeConflictingDevices = true)
        {
            // Done before anything else so that devices added later in the per-type passes carry
            // this agent's id.
            latestAgentDevices.ForEach(x => x.AgentId = agentId);

            // A snapshot of the mapped models, loaded once and shared by all seven type passes; it
            // is not reloaded between passes.
            var agentDevicesInDb = this.GetAgentDevices(agentId);
            // This empty list is replaced by the first pass's result at the system-device call.
            var conflictingAgentDevices = new List<AgentDevice>();

            // The agent's engine holds a local device as its network-disk device on that path (004
            // AgentServiceCallback.AsEngineDevice): a reported network device named as a stored local
            // device is that local device, on the reported path.
            foreach (var localDevice in this.GetAgentDevices(agentId).OfType<Models.Agent.Devices.AgentLocalDevice>())
            {
                // The loop works on a second, separate load, so the stored local device that gets
                // the new path is a different object from the one in the snapshot. The update step
                // then compares the untouched snapshot copy with this path-changed copy. Example:
                // stored local "Backup" and reported network "Backup" at path P: the reported
                // entry becomes the local device with Path P and is handled in the local pass, not
                // in the network pass.
                var index = latestAgentDevices.FindIndex(x => x is AgentNetworkDevice && x.Name == localDevice.Name);
                if (index >= 0)
                {
                    localDevice.Path = ((AgentNetworkDevice)latestAgentDevices[index]).Path;
                    latestAgentDevices[index] = localDevice;
                }
            }

            // Each pass gets the full snapshot, so a new name can be found to conflict with a
            // device of another type, plus the reported and stored subsets of one type.
            conflictingAgentDevices = this.RefreshAgentDevicesOfType(agentDevicesInDb, latestAgentDevices.OfType<AgentSystemDevice>(), agentDevicesInDb.OfType<AgentSystemDevice>(), areDeviceSettingsReadOnly);
            conflictingAgentDevices.AddRange(this.RefreshAgentDevicesOfType(agentDevicesInDb, latestAgentDevices.OfType<AgentAmazonS3Device>(), agentDevicesInDb.OfType<AgentAmazonS3Device>(), areDeviceSettingsReadOnly));
            conflictingAgentDevices.AddRange(this.RefreshAgentDevicesOfType(agentDevicesInDb, latestAgentDevices.OfType<Models.Agent.Devices.AgentAmazonS3CompatibleDevice>(), agentDevicesInDb.OfType<Models.Agent.Devices.AgentAmazonS3CompatibleDevice>(), areDeviceSettingsReadOnly));
            conflictingAgentDevices.AddRange(this.RefreshAgentDevicesOfType(agentDevicesInDb, latestAgentDevices.OfType<AgentFtpDevice>(), agentDevicesInDb.OfType<AgentFtpDevice>(), areDeviceSettingsReadOnly));
            conflictingAgentDevices.AddRange(this.RefreshAgentDevicesOfType(agentDevicesInDb, latestAgentDevices.OfType<Models.Agent.Devices.AgentLocalDevice>(), agentDevicesInDb.OfType<Models.Agent.Devices.AgentLocalDevice>(), areDeviceSettingsReadOnly));
            conflictingAgentDevices.AddRange(this.RefreshAgentDevicesOfType(agentDevicesInDb, latestAgentDevices.OfType<AgentXspDevice>(), agentDevicesInDb.OfType<AgentXspDevice>(), areDeviceSettingsReadOnly));
            conflictingAgentDevices.AddRange(this.RefreshAgentDevicesOfType(agentDevicesInDb, latestAgentDevices.OfType<AgentNetworkDevice>(), agentDevicesInDb.OfType<AgentNetworkDevice>(), areDeviceSettingsReadOnly));

            // Saved once, after all seven passes.
            this.context.SaveChanges();

            // Reloaded after the save so the result reflects the saved rows, including ids of
            // devices just added.
            var addedOrUpdatedAgentDevices = this.GetAgentDevices(agentId);

            if (!includeConflictingDevices)
            {
                // A conflict is the stored device that already holds the name, so filtering by
                // name drops that stored device. Example: reported FTP "Backup" while a local
                // "Backup" is stored: with includeConflictingDevices false, no device named
                // "Backup" is returned.
                var conflictingAgentDeviceNames = conflictingAgentDevices.Select(x => x.Name).ToList();
                var agentDevicesWithoutConflicts = addedOrUpdatedAgentDevices.Where(x => !conflictingAgentDeviceNames.Contains(x.Name));
                return agentDevicesWithoutConflicts.ToList();
            }

            return addedOrUpdatedAgentDevices;
        }

        /// <summary>
        /// agentDevices is the full stored snapshot of all types; the two sequences hold one type.
        /// Name sets use default string equality, so the match is case-sensitive and a renamed
        /// device shows up as one delete and one add. Returns only the conflicts; adds, deletes and
        /// updates go through per-type repositories on the shared context.
        /// </summary>
        private List<AgentDevice> RefreshAgentDevicesOfType(List<AgentDevice> agentDevices, IEnumerable<AgentDevice> latestAgentDevices, IEnumerable<AgentDevice> agentDevicesInDb, bool areDeviceSettingsReadOnly)
        {
            var conflictingAgentDevices = new List<AgentDevice>();

            var agentDeviceNames = agentDevicesInDb.Select(x => x.Name).ToList();
            var latestAgentDeviceNames = latestAgentDevices.Select(x => x.Name).ToList();

            var newDeviceNames = latestAgentDeviceNames.Except(agentDeviceNames);
            var deletedDeviceNames = agentDeviceNames.Except(latestAgentDeviceNames);
            var sameDeviceNames = agentDeviceNames.Intersect(latestAgentDeviceNames);

            // add
            foreach (AgentDevice newDevice in latestAgentDevices.Where(x => newDeviceNames.Contains(x.Name)))
            {
                // Searches stored devices of every type, so a reported device whose name is used
                // by a stored device of another type is treated as a conflict and is not added.
                var conflictingAgentDevice = agentDevices.Where(x => x.Name == newDevice.Name).FirstOrDefault();
                if (conflictingAgentDevice != null)
                {
                    // Only a stored device still pending its add is marked Failure with the
                    // name-exists text. The stored device counts as a conflict either way.
                    if (conflictingAgentDevice.DeviceStatusType.Contains(DeviceStatusType.AddDevicePending))
                    {
                        var devicerepository = this.GetAgentDeviceRepository(conflictingAgentDevice.GetDeviceType());
                        conflictingAgentDevice.DeviceStatusType = Common.DeviceStatusType.Failure;
                        conflictingAgentDevice.DeviceStatus = LocalizedText.AgentDeviceNameExists;
                        devicerepository.UpdateDevice(conflictingAgentDevice);
                    }
                    conflictingAgentDevices.Add(conflictingAgentDevice);
                }
                else
                {
                    // An invalid device is logged as a warning and skipped. It is not added and is
                    // not counted as a conflict.
                    var validationResult = this.ValidateDevice(newDevice);
                    if (!validationResult.IsValid)
                    {
                        string[] lines = new string[2];
                        lines[0] = string.Format("Device with type '{0}' and name '{1}' contains validation errors:", newDevice.GetType(), newDevice.Name);
                        lines[1] = validationResult.GetErrorMessages();

                        this.logger.LogWarning(string.Join(Environment.NewLine, lines));
                        continue;
                    }

                    var deviceRepository = this.GetAgentDeviceRepository(newDevice.GetDeviceType());
                    // Both timestamps get the same UTC instant.
                    newDevice.Created = newDevice.LastModified = DateTime.UtcNow;
                    // throwException is false here; name conflicts against the snapshot were
                    // already ruled out above.
                    deviceRepository.AddDevice(newDevice, false);
                }
            }

            // delete
            foreach (AgentDevice device in agentDevicesInDb.Where(x => deletedDeviceNames.Contains(x.Name)))
            {
                // A managed S3-compatible device missing from the report is kept and set back to
                // AddDevicePending with the text "Device re-added" instead of being deleted.
                if (device is Models.Agent.Devices.AgentAmazonS3CompatibleDevice
                    && (device as Models.Agent.Devices.AgentAmazonS3CompatibleDevice).Managed)
                {
                    var devicerepository = this.GetAgentDeviceRepository(device.GetDeviceType());
                    devicerepository.UpdateDeviceStatus(device, Common.DeviceStatusType.AddDevicePending, "Device re-added");
                    continue;
                }
                else if (!(device is AgentXspDevice)
                    && !(device is AgentNetworkDevice)
                    || (areDeviceSettingsReadOnly))
                {
                    // Deletes when the device is neither XSP nor network, or when settings are
                    // read-only. So a missing XSP or network device is kept unless
                    // areDeviceSettingsReadOnly is true.
                    var deviceRepository = this.GetAgentDeviceRepository(device.GetDeviceType());
                    deviceRepository.DeleteDevice(device);
                }                
            }

            // update
            foreach (AgentDevice deviceInDB in agentDevicesInDb.Where(x => sameDeviceNames.Contains(x.Name) && !x.IsDeleted))
            {
                // Single throws if two reported devices of this type share the stored name. Stored
                // devices flagged IsDeleted are skipped by the filter above.
                var latestAgentDevice = latestAgentDevices.Single(x => x.Name == deviceInDB.Name);

                // we must retain the original device id and other parameters that are controlled by the server
                latestAgentDevice.AgentDeviceId = deviceInDB.AgentDeviceId;
                latestAgentDevice.Created = deviceInDB.Created;
                latestAgentDevice.LastModified = deviceInDB.LastModified;

                // The three status fields are overwritten with the stored values, so any status
                // the agent sent is discarded before the comparison and status check below.
                latestAgentDevice.DeviceStatus = deviceInDB.DeviceStatus;
                latestAgentDevice.DeviceStatusType = deviceInDB.DeviceStatusType;
                latestAgentDevice.DeviceStatusUpdated = deviceInDB.DeviceStatusUpdated;

                var deviceRepository = GetAgentDeviceRepository(latestAgentDevice.GetDeviceType());

                // While the stored status is UpdateDevicePending, settings reported by the agent
                // are not written even when the comparer finds differences.
                if (!this.deviceComparer.AreEqual(deviceInDB, latestAgentDevice) && deviceInDB.DeviceStatusType != Common.DeviceStatusType.UpdateDevicePending)
                {
                    deviceRepository.UpdateDevice(latestAgentDevice);
                }

                // Runs independently of the settings update above, so one device can get both
                // calls.
                if (deviceInDB.IsDeviceStatusModified(latestAgentDevice))
                {
                    deviceRepository.UpdateDeviceStatus(latestAgentDevice, latestAgentDevice.DeviceStatusType, latestAgentDevice.DeviceStatus);
                }
            }

            return conflictingAgentDevices;
        }

        /// <summary>
        /// A new repository is built on every call, with no caching. The set of types matches
        /// GetAgentDeviceByDeviceId, and only the XSP repository also receives the agent
        /// repository.
        /// </summary>
        private IAgentDeviceRepository GetAgentDeviceRepository(int deviceType)
        {
            switch (deviceType)
            {
                case Common.DeviceTypes.AmazonS3:
                    return new AgentAmazonS3DeviceRepository(this.context, this.mappingEngine, this.deviceComparer);
                case Common.DeviceTypes.FTP:
                    return new AgentFtpDeviceRepository(this.context, this.mappingEngine, this.deviceComparer);
                case Common.DeviceTypes.System:
                    return new AgentSystemDeviceRepository(this.context, this.mappingEngine, this.deviceComparer);
                case Common.DeviceTypes.XSP:
                    return new AgentXspDeviceRepository(this.context, this.mappingEngine, this.agentRepository, this.deviceComparer);
                case Common.DeviceTypes.Local:
                    return new AgentLocalDeviceRepository(this.context, this.mappingEngine, this.deviceComparer);
                case Common.DeviceTypes.Network:
                    return new AgentNetworkDeviceRepository(this.context, this.mappingEngine, this.deviceComparer);
                case Common.DeviceTypes.AmazonS3Compatible:
                    return new AgentAmazonS3CompatibleDeviceRepository(this.context, this.mappingEngine, this.deviceComparer);
                default:
                    throw new ArgumentOutOfRangeException(nameof(deviceType), deviceType, "Unknown device type");
            }
        }

        /// <summary>
        /// Each call loads all seven device tables for the agent. AgentId.Value throws
        /// InvalidOperationException when AgentId is null. The name match runs in memory with
        /// ordinal, case-sensitive equality, so "Backup" and "backup" do not conflict.
        /// </summary>
        private bool ValidateDeviceName(AgentDevice newDevice, bool throwException)
        {
            AgentDevice conflictingDevice = GetAgentDevices(newDevice.AgentId.Value).Where(x => x.Name == newDevice.Name).FirstOrDefault();
            if (conflictingDevice != null)
            {
                if (throwException)
                {
                    // The fault detail names the type of the existing device, not the type of the
                    // device being added.
                    var type = conflictingDevice.GetType();

                    var faultException = new ValidationFault
                    {
                        Details = { new ValidationDetail(LocalizedText.AgentDeviceNameExists, type.Name.ToString(), "AgentDeviceNameExists") }

                    };

                    // Thrown as a WCF fault with one detail tagged "AgentDeviceNameExists",
                    // carrying the localized name-exists text.
                    throw new FaultException<ValidationFault>(faultException);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Picks a FluentValidation validator by the runtime model type. A type with no case throws
        /// NotImplementedException, which RefreshAgentDevicesOfType does not catch.
        /// </summary>
        private ValidationResult ValidateDevice(AgentDevice device)
        {
            switch (device)
            {
                case AgentAmazonS3Device amazonS3Device:
                    return new AmazonS3DeviceValidator<AgentAmazonS3Device>().Validate(amazonS3Device);
                case AgentFtpDevice ftpDevice:
                    return new FtpDeviceValidator<AgentFtpDevice>().Validate(ftpDevice);
                case Models.Agent.Devices.AgentLocalDevice localDevice:
                    return new LocalDeviceValidator<Models.Agent.Devices.AgentLocalDevice>(true).Validate(localDevice);
                case AgentSystemDevice systemDevice:
                    return new SystemDeviceValidator<AgentSystemDevice>().Validate(systemDevice);
                case AgentXspDevice xspDevice:
                    return new XspDeviceValidator<AgentXspDevice>().Validate(xspDevice);
                case AgentNetworkDevice networkDevice:
                    return new NetworkDeviceValidator<AgentNetworkDevice>().Validate(networkDevice);
                case Models.Agent.Devices.AgentAmazonS3CompatibleDevice amazonS3CompatibleDevice:
                    return new AmazonS3CompatibleDeviceValidator<Models.Agent.Devices.AgentAmazonS3CompatibleDevice>(true, true).Validate(amazonS3CompatibleDevice);
                default:
                    throw new NotImplementedException($"Unknown device type {device.GetType()}.");
            }
        }
    }
}
