using System;
using System.Collections.Generic;
using ManagementServer.Agent.Service.AgentService;
using UnitWrappers.System.IO;

namespace ManagementServer.Agent.Service.Client
{
    /// <summary>Reads the backup engine's job log.</summary>
    public interface IRawCalls
    {
        bool GetJobStatus(int latestSent, ref List<JobStates> jobStates, bool isFirstRun);
        JobStates GetJobStatus(int jobId, out int valIndex);
        int GetLatestRecorded(bool withActive);
    }

    /// <summary>The agent's backup devices on the backup engine.</summary>
    public interface IDeviceManager
    {
        AgentNetworkDevice ReadNetworkDevice(int deviceType, string networkDeviceName);
        void ReadXspDevice(int deviceType, ref AgentXspDevice agentDevice);
        DeviceActionResult CreateDevice(int deviceType, AgentDevice agentDevice);
        DeviceActionResult UpdateDevice(int deviceType, AgentDevice agentDevice);
        DeviceActionResult DeleteDevice(int deviceType, AgentDevice agentDevice);
        void TestDeviceConnection(int deviceType, AgentDevice newDevice, ref CheckCredentialResult result);
        void ProcessDeviceList(AgentSettings agentSettings);
    }

    /// <summary>Keeps the agent's backup policies in step with the management server.</summary>
    public interface IMonitor
    {
        void MonitorBackupPolicies();
    }

    /// <summary>The backup policies the agent tracks and turns into engine scripts and schedules.</summary>
    public interface IPolicyManager
    {
        bool InitXml();
        List<PolicyManager.PolicyState> GetPolicyStateList();
        bool AddPolicy(BackupPolicy bp);
        bool UpdatePolicy(BackupPolicy bp);
        bool DeletePolicy(long PolicyId);
        void AddPolicyToClient(BackupPolicy bp);
        void DeletePolicyFromClient(string policyName);
        void GetClientBackupPolicies(ref List<string> policyList);
        void ActivatePolicy(string clientPolicyName, string userName, ref BackupPolicy bp, ref string scriptPath);
        void PurgePolicy(string schName, string scriptPath);
    }

    /// <summary>Lists the folders, files, network shares and plugins a backup can select.</summary>
    public interface IPathFinder
    {
        void FindSubPaths(string path, string fileMask, ref List<BackupSourceObject> backupSourceObjects, int backupSourceObjectFlags);
    }

    public interface IDirectoryInfoFactory
    {
        IDirectoryInfo FromDirectoryName(string directoryName);
    }

    /// <summary>The temporary folder of the agent's xSP device.</summary>
    public interface IXspDevice
    {
        CallbackActionResult EmptyTemporaryFolderXsp();
        void MoveTemporaryFolderXsp(string newFolder);
    }

    public interface IAgentServiceClientWrapper : IDisposable
    {
    }
}
