using System;
using System.Collections.Generic;
using System.ServiceModel;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Jobs.Virtualization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// This service contract provides a collection of methods that can be invoked by a
    /// AlsaNix Backup Agent in order to communicate with the Management server.
    /// This interface exists because business logic applies to both .NET(WCF) and Android Mono (UPnP) calls.
    /// </summary>
    [ServiceContract(Namespace = "http://alsanix/managementserver", CallbackContract = typeof(IAgentServiceCallback), Name = "IAgentService")]
    [CommonFaults]
    public interface IAgentService
    {
        /// <summary>
        /// Sends a message to another agent based on GUID
        /// </summary>
        [OperationContract]
        void SendMessage(Guid agentGuid, string message);

        /// <summary>
        /// Agent subscribes to the management system.
        /// </summary>
        [OperationContract]
        Guid Subscribe(Guid agentGuid, string machineName, string defaultGroupHierarchy = "");

        /// <summary>
        /// Agent unsubscribes from the management system.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Unsubscribe(Guid agentGuid);

        /// <summary>
        /// Keeps the agent connection active with and returns the connection status for an Agent.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void KeepConnection(Guid agentGuid);

        /// <summary>
        /// Reports whether the NcmAgent service is available and responding or not.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ReportNsServiceStatus(Guid agentGuid, bool nsServiceIsAvailable);

        /// <summary>
        /// Agent notifies Management System of new job history.
        /// The new job has started.
        /// The Management System responds back with the Job History ID Number to use for update
        /// </summary>
        [OperationContract]
        long ReportNewJobHistory(Guid agentGuid, JobType jobType, string jobName, DateTime startDateTime);

        /// <summary>
        /// Agent notifies Management System of End of Job.
        /// Note that this method is deprecated.  Please use the method which takes the unsigned
        /// byte jobStatus value in order to avoid implicit/explicit issues with the Mono/Android and Apple/iOS
        /// versions of this service since they do not support enums.
        /// </summary>
        [OperationContract]
        [Obsolete("Kept for backward compatibility.  Use UpdateJobHistory2 instead.")]
        void UpdateJobHistory(Guid agentGuid, long jobID, ManagementServer.Service.BLL.JobStatus jobStatus, DateTime endDateTime);

        /// <summary>
        /// Agent notifies Management System of End of Job.
        /// </summary>
        [OperationContract]
        void UpdateJobHistory2(Guid agentGuid, long jobID, byte jobStatus, DateTime endDateTime);

        /// <summary>
        /// Agent notifies Management System of End of Job.
        /// </summary>
        [OperationContract]
        void UpdateJobHistory3(Guid agentGuid, JobHistory jobHistory);

        /// <summary>
        /// Gets the last job history information for an agent
        /// </summary>
        [OperationContract]
        job_history GetLastJobHistory(Guid agentGuid);

        /// <summary>
        /// Gets the date and time of the last job history thta was reported by an agent
        /// </summary>
        [OperationContract]
        DateTime? GetLastReportedJobHistoryDateTime(Guid agentGuid);

        /// <summary>
        /// Agent passes Management System a log from a job.
        /// </summary>
        [OperationContract]
        [Obsolete("Kept for backward compatibility. Use IAgentStreamService.UpdateLog instead.")]
        void UpdateBackupLog(Guid agentGuid, long jobID, byte[] jobLog, LogFileType logFileType = LogFileType.PlainText);

        /// <summary>
        /// Gets the names of the backup policies for an agent.
        /// </summary>        
        [OperationContract]
        List<BackupPolicyBasicData> GetBackupPolicies(Guid agentGuid);

        /// <summary>
        /// Gets a backup policy with a given ID.
        /// </summary>
        /// <param name="agentGuid">The agent's GUID.</param>
        /// <param name="policyID">The ID of the policy.</param>
        /// <returns>Backup policy object.</returns>
        [OperationContract]
        [Obsolete("Kept for backward compatibility for agents prior to 19.8.611. Use the GetBackupPolicy2 method instead.")]
        BackupPolicy GetBackupPolicy(Guid agentGuid, long policyID);

        /// <summary>
        /// Gets a backup policy with a given ID.
        /// </summary>
        /// <param name="agentGuid">The agent's GUID.</param>
        /// <param name="policyID">The ID of the policy.</param>
        /// <returns>Backup policy object.</returns>
        [OperationContract]
        BackupPolicy2 GetBackupPolicy2(Guid agentGuid, long policyID);

        /// <summary>
        /// Gets a lst of custom selection paths.
        /// </summary>
        /// <param name="agentGuid">The agent's GUID.</param>
        /// <param name="customSelectionId">The custom selection to get paths for.</param>
        [OperationContract]
        List<custom_selection_paths> GetCustomSelectionPaths(Guid agentGuid, long customSelectionId);

        /// <summary>
        /// Reports the operating system and backup client details of an agent to the management server.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ReportBackupClientDetails(Guid agentGuid, int osPlatformId, string osName, string osEdition, string osServicePack,
            int osArchitecture, string osVersion, string backupClientType, string backupClientVersionNumber, string backupClientLicenseType,
            string backupClientLicense, int backupClientOemId);

        /// <summary>
        /// Reports the agent's xsp user account name to the ManagementServer
        /// </summary>
        /// <param name="agentGuid">The agent's guid.</param>
        /// <param name="backupClientXSPAccount">The name of the agentXspUser.</param>
        [OperationContract(IsOneWay = true)]
        void ReportBackupClientXSPAccount(Guid agentGuid, string backupClientXSPAccount);

        /// <summary>
        /// Activates a backup policy on the agent.
        /// </summary>
        /// <param name="agentGuid">The agent's GUID.</param>
        /// <param name="clientBackupPolicy">The policy to activate.</param>
        /// <param name="userName">The name of the user to activate the policy for.</param>
        [OperationContract]
        [Obsolete("Kept for backward compatibility for agents prior to 19.8.611. Use the ActivateBackupPolicy2 method instead.")]
        void ActivateBackupPolicy(Guid agentGuid, BackupPolicy clientBackupPolicy, string userName);

        /// <summary>
        /// Activates a custom backup policy on the agent.
        /// </summary>
        /// <param name="agentGuid">The agent's GUID.</param>
        /// <param name="clientBackupPolicy">The policy to update.</param>
        /// <param name="userName">The name of the user to update the policy for.</param>
        [OperationContract]
        void ActivateBackupPolicy2(Guid agentGuid, BackupPolicy2 clientBackupPolicy, string userName);

        /// <summary>
        /// Sends an update to an agent's device to update the device 
        /// name/id/etc.
        /// </summary>
        /// <param name="agentGuid">The agent id of the backup client device.</param>
        /// <param name="newAgentDevice">The device object with name/id/etc.</param>
        [OperationContract]
        void AddAgentDevice(Guid agentGuid, AgentDevice newAgentDevice);

        /// <summary>
        /// Updates the status of a backup destination that was previously validated by the agent.
        /// </summary>
        /// <param name="agentGuid">The agent id of the backup client device.</param>
        /// <param name="deviceType">The device type.</param>
        /// <param name="deviceIdOnManagementServer">The device id on the management server.</param>
        /// <param name="deviceStatusType">The device status type.</param>
        /// <param name="deviceStatus">The device status.</param>
        [OperationContract]
        void UpdateDeviceStatus(Guid agentGuid, int deviceType, long deviceIdOnManagementServer, 
            string deviceStatusType, string deviceStatus);

        /// <summary>
        /// Sends the agent's settings and returns the server's AgentSettings, so one round trip
        /// both reports the settings and delivers the server's settings back.
        /// </summary>
        [OperationContract]
        AgentSettings SendReceiveAgentSettings(Guid agentGuid, AgentSettings agentSettings);
    }
}
