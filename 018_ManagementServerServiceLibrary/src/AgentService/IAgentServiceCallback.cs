/*
 * Defines the calls the management server makes on a connected agent through the duplex channel,
 * since IAgentService names this interface as its callback contract. Server code gets an instance
 * from IOperationContextProvider.GetCallbackChannel. Through it the server browses sources,
 * destinations and restore media, manages devices, hypervisors and jobs, and starts or stops work
 * on that agent. Every operation except HandleMessage is request-reply, so the server waits for
 * the agent's answer.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Jobs;
using ManagementServer.Service.BLL.Jobs.Virtualization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Service contract for WCF agent service
    /// </summary>
    public interface IAgentServiceCallback
    {
        /// <summary>
        /// One-way, so the server does not wait while the agent handles the text and gets nothing
        /// back.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void HandleMessage(string message);

        /// <summary>
        /// Marked two-way even though it returns nothing, so the call completes only after the
        /// agent replies, unlike a one-way send.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void Ping();

        /// <summary>
        /// The type filter arrives as a plain int, not an enum, as it does in
        /// IManagementService.GetBackupSourceObjects.
        /// </summary>
        [OperationContract]
        List<ManagementServer.Service.BLL.BackupSourceObject> HandleGetBackupSourceObjects(string path, int backupSourceObjectsTypesFlags);

        /// <summary>
        /// Takes the same kind of plain int type filter as
        /// IManagementService.GetBackupDestinationObjects.
        /// </summary>
        [OperationContract]
        List<ManagementServer.Service.BLL.BackupDestinationObject> HandleGetBackupDestinationObjects(string path, int types);

        [OperationContract]
        List<string> HandleGetBackupJobs();

        /// <summary>
        /// Starts a job by name; StartBackupJob is the counterpart that uses a numeric job id.
        /// </summary>
        [OperationContract]
        void HandleStartBackupJob(string jobName);

        /// <summary>
        /// This method is deprecated.  Use StopJob instead.
        /// </summary>
        [OperationContract]
        [Obsolete("This method is deprecated.  Use StopJob instead.", false)]
        void HandleStopJob(long jobID);

        [OperationContract]
        List<RestoreMedia> HandleGetRestoreMediaList(RestoreMedia restoreMedia);

        /// <summary>
        /// Takes no agent GUID, unlike IManagementService.GetRestoreObjects, because the target
        /// agent is set by which callback channel carries the call.
        /// </summary>
        [OperationContract]
        List<ManagementServer.Service.BLL.BackupSourceObject> HandleGetRestoreObjects(RestoreMedia media, string sessionName, string path, string secretKey);

        [OperationContract]
        ManagementServer.Service.BLL.StartJobStatus HandleStartRestoreJob(RestorePolicy restorePolicy);

        [OperationContract]
        void HandleBackupPoliciesChanged();

        [OperationContract]
        bool HandleTestEmailSettings(BasePolicySettings settings);

        /// <summary>
        /// The password is passed already encrypted and is not decrypted before the call.
        /// </summary>
        [OperationContract]
        bool HandleTestCredentials(string domainName, string userName, string encryptedPassword);

        [OperationContract]
        List<string> HandleGetClientBackupPolicies();

        [OperationContract]
        void HandleActivateClientBackupPolicy(string userName, string clientPolicyName);

        [OperationContract]
        List<AgentDevice> HandleGetAgentDevices();

        [OperationContract]
        ManagementServer.Service.BLL.DeviceActionResult HandleAddNewDevice(AgentDevice newDevice);

        [OperationContract]
        ManagementServer.Service.BLL.DeviceActionResult HandleUpdateDevice(AgentDevice updatedDevice);

        [OperationContract]
        ManagementServer.Service.BLL.DeviceActionResult HandleDeleteDevice(AgentDevice deviceToDelete);

        [OperationContract]
        ManagementServer.Service.BLL.CheckCredentialResult HandleCheckDeviceCredential(AgentDevice device);

        [OperationContract]
        ManagementServer.Service.BLL.CallbackActionResult HandleEmptyAgentXspDeviceTemporaryFolder(AgentXspDevice xSPDevice);

        [OperationContract]
        ApplicationInformation HandleUpdateBackupClientLicense(string licenseKey);

        [OperationContract]
        bool HandleRestartBackupService();

        [OperationContract]
        List<Hypervisor> GetHypervisors();

        /// <summary>
        /// When testConnection is true, the agent is asked to check the hypervisor connection as
        /// part of adding it.
        /// </summary>
        [OperationContract]
        Guid AddHypervisor(Hypervisor hypervisor, bool testConnection);

        [OperationContract]
        void DeleteHypervisor(Guid hypervisorId);

        [OperationContract]
        void UpdateHypervisor(Hypervisor hypervisor);

        [OperationContract]
        List<VirtualObject> GetVirtualObjects(Guid hypervisorId, VirtualObject parent, ManagementServer.Service.BLL.Jobs.Virtualization.VirtualObjectTypes virtualObjectTypes);

        [OperationContract]
        [Obsolete("This method is deprecated. Use GetJobs instead.", false)]
        List<BackupJob> GetBackupJobs();

        [OperationContract]
        List<Job> GetJobs();

        [OperationContract]
        Job GetJob(long jobId);

        [OperationContract]
        ManagementServer.Service.BLL.Jobs.RunningJob GetRunningJob(long jobId);

        [OperationContract]
        RestoreJob GetActiveRestoreJob();

        [OperationContract]
        long AddJob(Job job);

        [OperationContract]
        void UpdateJob(Job job);

        [OperationContract]
        void DeleteJob(long jobId);

        [OperationContract]
        void StartBackupJob(long backupJobId);

        /// <summary>
        /// This is the replacement that the obsolete notice on HandleStopJob points to.
        /// </summary>
        [OperationContract]
        void StopJob(long backupJobId);

        /// <summary>
        /// Returns a long rather than the StartJobStatus that HandleStartRestoreJob returns.
        /// </summary>
        [OperationContract]
        long StartRestoreJob(RestoreJob restoreJob);
    }
}
