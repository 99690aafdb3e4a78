/*
 * Answers questions about a backup job's agent, policy and destination device during a request,
 * using accessors that supply the agent id, the job id and the file backup job being handled. The
 * agent id is taken from the agent accessor; when it is 0 and the job id is positive, it is looked
 * up from the job through the policy repository. The destination device is found by matching the
 * destination path against network devices, then local devices, then the drive name against every
 * device name. Every device type check repeats that lookup and queries the device repository
 * again. Several methods read FileBackupJob or JobId.Value without checks, so they need an
 * existing, saved job.
 */
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Models.Agent.Devices;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using System;
using System.Linq;
using DeviceEncryptionType = ManagementServer.Service.BLL.EncryptionType;

namespace ManagementServer.Web.Common.Helpers
{
    public class JobHelper : IJobHelper
    {
        private readonly IFileBackupJobAccessor fileBackupJobAccessor;
        private readonly IAgentIdAccessor agentIdAccessor;
        private readonly IJobIdAccessor jobIdAccessor;
        private readonly IPolicyRepository policyRepository;
        private readonly IAgentDeviceRepository agentDeviceRepository;
        private readonly IAgentRepository agentRepository;

        public JobHelper(IFileBackupJobAccessor fileBackupJobAccessor,
            IAgentIdAccessor agentIdAccessor,
            IJobIdAccessor jobIdAccessor,
            IPolicyRepository policyRepository,
            IAgentDeviceRepository agentDeviceRepository,
            IAgentRepository agentRepository)
        {
            this.fileBackupJobAccessor = fileBackupJobAccessor;
            this.agentIdAccessor = agentIdAccessor;
            this.jobIdAccessor = jobIdAccessor;
            this.policyRepository = policyRepository;
            this.agentDeviceRepository = agentDeviceRepository;
            this.agentRepository = agentRepository;
        }

        public bool RequiresEncryptionKey()
        {
            var agentId = agentIdAccessor.AgentId;

            // Example: agent id 0 and job id 5 gives the agent owning job 5; any non-zero agent id
            // is used unchanged.
            if (agentIdAccessor.AgentId == 0 && jobIdAccessor.JobId > 0)
            {
                agentId = policyRepository.GetAgentIdForJobId(jobIdAccessor.JobId);
            }

            var policy = policyRepository.GetBackupPolicy(jobIdAccessor.JobId, null,
                agentId, BackupPolicyType.Agent, BackupPolicyCategory.All);

            // The cast throws InvalidCastException if the policy settings are not a
            // BackupPolicySetting.
            var policySettings = (BackupPolicySetting)policy.Settings;

            // Encryption type None gives false whatever the key; any other type gives true only
            // when no secret key is stored.
            return policySettings.EncryptionType != DeviceEncryptionType.None && string.IsNullOrEmpty(policySettings.SecretKey);
        }

        public bool IsDestinationACloudDevice()
        {
            // A missing job or destination short-circuits to false without any device lookup.
            return fileBackupJobAccessor.FileBackupJob?.Destination != null && IsCloudStorageDevice();
        }

        public bool IsDestinationAnAmazonS3Device()
        {
            return fileBackupJobAccessor.FileBackupJob?.Destination != null && IsAmazonS3Device();
        }

        public bool IsJobNew()
        {
            // Throws if there is no job; a job without a JobId is treated as new.
            return !fileBackupJobAccessor.FileBackupJob.JobId.HasValue;
        }

        public bool IsNotDestinationACloudDevice()
        {
            // Exact complement of IsDestinationACloudDevice: a missing job or destination gives
            // true here and false there.
            return fileBackupJobAccessor.FileBackupJob?.Destination == null ||
                   fileBackupJobAccessor.FileBackupJob.Destination != null && !IsCloudStorageDevice();
        }

        public Models.Jobs.Settings.EncryptionType GetEncryptionType()
        {
            // "as" yields null for any device that is not an AgentXspDevice, so this throws unless
            // IsCloudStorageDevice holds; the conversion goes through int, so both EncryptionType
            // enums must share their numbers.
            return (Models.Jobs.Settings.EncryptionType)(int)(GetDestinationDevice() as AgentXspDevice).EncryptionType;
        }

        public bool RequiresRunAsPassword()
        {
            // JobId.Value throws for an unsaved job, and here the agent always comes from the job,
            // ignoring the agent accessor.
            var jobId = fileBackupJobAccessor.FileBackupJob.JobId.Value;

            var agentId = policyRepository.GetAgentIdForJobId(jobId);

            var policy = policyRepository.GetBackupPolicy(jobId, null, agentId, BackupPolicyType.Agent, BackupPolicyCategory.All);

            // True when the policy runs as the logged-in user or when no run-as password is
            // stored.
            return policy.Settings.RunAsLoggedIn ||
                string.IsNullOrEmpty(policy.Settings.RunAsPassword);
        }

        public bool RequiresEmailServerPassword()
        {
            var jobId = fileBackupJobAccessor.FileBackupJob.JobId.Value;

            var agentId = policyRepository.GetAgentIdForJobId(jobId);

            var policy = policyRepository.GetBackupPolicy(jobId, null, agentId, BackupPolicyType.Agent, BackupPolicyCategory.All);

            // A null SMTP authentication setting counts as no authentication.
            var emailServerUsesSmtpAuthentication = (policy.Settings.EmailSMTPAuthenticate ?? false);

            if (!emailServerUsesSmtpAuthentication)
            {
                // Without SMTP authentication, the result is true whatever password is stored.
                return true;
            }

            return emailServerUsesSmtpAuthentication
                   && string.IsNullOrEmpty(policy.Settings.EmailSMTPPassword);
        }

        public bool DestinationExistsOnAgent(string devicePath)
        {
            // Example: agent id 0 with job id 0 throws here, before any repository call.
            if (agentIdAccessor.AgentId <= 0 && jobIdAccessor.JobId <= 0)
            {
                throw new ArgumentException("JobId must be specified.");
            }

            long agentId = agentIdAccessor.AgentId;

            if (agentIdAccessor.AgentId == 0 && jobIdAccessor.JobId > 0)
            {
                agentId = policyRepository.GetAgentIdForJobId(jobIdAccessor.JobId);
            }

            // Unlike GetDestinationDevice, an unknown agent raises AgentIdNotFoundException
            // instead of just searching an empty device list.
            if (!agentRepository.AgentExists(agentId))
            {
                throw new AgentIdNotFoundException(agentId);
            }

            // Search all devices on the agent.
            var devices = agentDeviceRepository.GetAgentDevices(agentId);

            // SingleOrDefault throws InvalidOperationException if two devices of one type share
            // the path, so paths are expected to be unique per type.
            var networkDevice = devices.OfType<AgentNetworkDevice>().SingleOrDefault(x => x.Path == devicePath);

            if (networkDevice != null)
            {
                return true;
            }

            var localDevice = devices.OfType<AgentLocalDevice>().SingleOrDefault(x => x.Path == devicePath);

            if (localDevice != null)
            {
                return true;
            }

            // The device name is the first thing before the \\
            var deviceName = devicePath.Split('\\').FirstOrDefault();

            // If the device name ends with : then we need to add a \\.
            if (!string.IsNullOrEmpty(deviceName) && deviceName.EndsWith(":"))
            {
                deviceName += "\\";
            }

            // Matches across all device types, and several matches are allowed here; for example
            // "C:\Backups" splits to "C:", becomes "C:\" and is compared with each Name.
            var physicalDevice = devices.Any(x => x.Name == deviceName);

            if (physicalDevice)
            {
                return true;
            }

            return false;
        }

        public AgentDevice GetDestinationDevice()
        {
            long agentId = agentIdAccessor.AgentId;

            if (agentIdAccessor.AgentId == 0 && jobIdAccessor.JobId > 0)
            {
                agentId = policyRepository.GetAgentIdForJobId(jobIdAccessor.JobId);
            }

            // No agent existence check is made, so an unknown agent simply yields whatever devices
            // the repository returns.
            var devices = agentDeviceRepository.GetAgentDevices(agentId);

            // These path lambdas read Destination.Path without null checks, so a destination is
            // required whenever the agent has network or local devices.
            var networkDevice = devices.OfType<AgentNetworkDevice>().SingleOrDefault(x =>
                x.Path == fileBackupJobAccessor.FileBackupJob.Destination.Path);

            if (networkDevice != null)
            {
                return networkDevice;
            }

            var localDevice = devices.OfType<AgentLocalDevice>().SingleOrDefault(x =>
                x.Path == fileBackupJobAccessor.FileBackupJob.Destination.Path);

            if (localDevice != null)
            {
                return localDevice;
            }

            // The device name is the first thing before the \\
            string deviceName = fileBackupJobAccessor.FileBackupJob.Destination?.Path?.Split('\\').FirstOrDefault();

            // If the device name ends with : then we need to add a \\.
            if (!string.IsNullOrEmpty(deviceName) && deviceName.EndsWith(":"))
            {
                deviceName += "\\";
            }

            // Returns null when no name matches and throws when several devices share the name.
            return devices.SingleOrDefault(x => x.Name == deviceName);
        }

        public bool IsLocalOrNetworkDevice()
        {
            var deviceType = GetDeviceType();

            // Exact runtime types are compared, and system devices count as local or network here.
            return deviceType == typeof(AgentSystemDevice)
                || deviceType == typeof(AgentNetworkDevice)
                || deviceType == typeof(AgentLocalDevice);
        }

        public bool IsCloudStorageDevice()
        {
            var deviceType = GetDeviceType();

            return deviceType == typeof(AgentXspDevice);
        }

        public bool IsAmazonS3Device()
        {
            var deviceType = GetDeviceType();

            return deviceType == typeof(AgentAmazonS3Device);
        }

        public bool IsAmazonS3OrCloudStorageDevice()
        {
            var deviceType = GetDeviceType();

            // Unlike IsAmazonS3Device, this also accepts S3-compatible devices.
            return deviceType == typeof(AgentXspDevice) ||
                   deviceType == typeof(AgentAmazonS3Device) ||
                   deviceType == typeof(AgentAmazonS3CompatibleDevice);
        }

        public bool IsAmazonS3CompatibleDevice()
        {
            var deviceType = GetDeviceType();

            return deviceType == typeof(AgentAmazonS3CompatibleDevice);
        }

        private Type GetDeviceType()
        {
            // GetType gives the exact runtime type, so a subclass never matches any Is check, and
            // a null device makes every check false.
            return GetDestinationDevice()?.GetType();
        }
    }
}
