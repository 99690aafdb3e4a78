using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using ManagementServer.Common;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Jobs;
using ManagementServer.Service.Client.ManagementService;
using ManagementServer.Web.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using AgentDevice = ManagementServer.Service.BLL.AgentDevice;
using AgentXspDevice = ManagementServer.Service.BLL.AgentXspDevice;

namespace ManagementServer.Web.ManagementServiceClient
{
    /// <summary>
    /// One connection to the management service for the signed-in user (user name and API key go with every
    /// message), with the operations the web server calls. When the service cannot be reached the WCF
    /// client's EndpointNotFoundException (a CommunicationException) reaches the caller.
    /// </summary>
    public class ManagementServiceClientProxy : IDisposable
    {
        private readonly ManagementServiceClientFactory managementServiceClientFactory;
        private readonly IManagementServiceCallback callback;
        private readonly ILogger<ManagementServiceClientProxy> logger;
        private readonly ManagementServiceClientOptions options;
        private Service.Client.ManagementService.ManagementServiceClient client;

        public ManagementServiceClientProxy(ManagementServiceClientFactory managementServiceClientFactory, IManagementServiceCallback callback, ILogger<ManagementServiceClientProxy> logger, IOptions<ManagementServiceClientOptions> options)
        {
            this.managementServiceClientFactory = managementServiceClientFactory;
            this.callback = callback;
            this.logger = logger;
            this.options = options.Value;
        }

        public void InitializeConnection(string username, string apiKey)
        {
            client = managementServiceClientFactory.Create(new Uri(options.EndpointAddressUri), new InstanceContext(callback));
            client.Endpoint.EndpointBehaviors.Add(new CredentialsBehavior(username, apiKey));
            if (options.OperationTimeout != null)
            {
                client.Endpoint.Binding.SendTimeout = options.OperationTimeout.Value;
            }
        }

        public AgentDevice AddAgentDevice(Guid agentGuid, AgentDevice newAgentDevice) => client.AddAgentDevice(agentGuid, newAgentDevice);

        public AgentDevice UpdateAgentDevice(Guid agentGuid, AgentDevice updatedDevice) => client.UpdateAgentDevice(agentGuid, updatedDevice);

        public AgentDevice DeleteAgentDevice(Guid agentGuid, AgentDevice deviceToDelete) => client.DeleteAgentDevice(agentGuid, deviceToDelete);

        public AgentDevice[] GetAgentDevices(Guid agentGuid, bool refreshDevicesFromAgent) => client.GetAgentDevices(agentGuid, refreshDevicesFromAgent);

        public bool IsDeviceInUse(Guid agentId, bool includeUnmanagedJobsIfOnline, string deviceName, int deviceType) => client.IsDeviceInUse(agentId, includeUnmanagedJobsIfOnline, deviceName, deviceType);

        public CallbackActionResult EmptyTemporaryFilesFolder(Guid agentGuid, AgentXspDevice xspDevice) => client.EmptyAgentXspDeviceTemporaryFolder(agentGuid, xspDevice);

        /// <summary>
        /// The files and folders of a folder on the agent.
        /// </summary>
        public BackupSourceObject[] BrowseCloudDeviceTemporaryFilesFolder(Guid agentGuid, string path) => GetBackupSourceObjects(agentGuid, path);

        /// <summary>
        /// The service contract has no operation that tests a device without saving it.
        /// </summary>
        public CheckCredentialResult TestDeviceConnection(Guid agentGuid, AgentXspDevice device)
        {
            throw new NotSupportedException("The management service has no operation that tests a cloud device connection.");
        }

        public BackupSourceObject[] GetBackupSourceObjects(Guid agentGuid, string path) => client.GetBackupSourceObjects(agentGuid, path, 0);

        public BackupDestinationObject[] GetBackupDestinationObjects(Guid agentGuid, string path) => client.GetBackupDestinationObjects(agentGuid, path, DeviceTypes.System);

        public RestoreMedia[] GetRestoreMediaList(Guid agentGuid, RestoreMedia restoreMedia) => client.GetRestoreMediaList(agentGuid, restoreMedia);

        public BackupSourceObject[] GetRestoreObjects(Guid agentGuid, RestoreMedia media, string sessionName, string path, string secretKey) => client.GetRestoreObjects(agentGuid, media, sessionName, path, secretKey);

        // The callers' includeScheduled is passed as the service's includeUnmanagedJobsIfOnline.
        public Job[] GetJobs(Guid agentId, bool includeScheduled) => client.GetJobs(agentId, includeUnmanagedJobsIfOnline: includeScheduled);

        public BackupPolicy2 CreateJob(long agentId, BackupPolicy2 backupPolicy) => client.CreateBackupPolicyForAgent2(backupPolicy, agentId);

        public void UpdateJob(Guid agentId, Job job) => client.UpdateJob(agentId, job);

        public void DeleteJob(Guid agentId, long jobId) => client.DeleteJob(agentId, jobId);

        // A job the web server lists under an agent is that agent's stored backup policy, named by
        // the agent's record id and the policy id.
        public void DeleteJob(long agentId, long jobId) => client.DeleteBackupPolicyForAgent(jobId, agentId);

        public void UpdateJob(long agentId, BackupPolicy2 backupPolicy) => client.UpdateBackupPolicyForAgent(agentId, backupPolicy);

        public RunningJob GetRunningJob(Guid agentId, long jobId) => client.GetRunningJob(agentId, jobId);

        public void StartJob(Guid agentGuid, string jobName) => client.StartBackupPolicy(agentGuid, jobName);

        public long StartRestoreJob(Guid agentGuid, RestoreJob restoreJob) => client.StartRestoreJob(agentGuid, restoreJob);

        public bool TestCredentials(Guid agentGuid, string domainName, string userName, string encryptedPassword) => client.TestCredentials(agentGuid, domainName, userName, encryptedPassword);

        /// <summary>
        /// Tells the management service that the web server changed these tables, so its query
        /// cache drops them. A service that cannot be reached has no cache to drop (it starts with
        /// an empty one), so the change stands and only a warning is logged.
        /// </summary>
        public void InvalidateCache(string[] entitySets)
        {
            try
            {
                client.InvalidateCache(entitySets);
            }
            catch (CommunicationException exception)
            {
                logger.LogWarning("The management service could not be told to refresh {EntitySets}: {Message}", string.Join(", ", entitySets ?? Array.Empty<string>()), exception.Message);
            }
            catch (TimeoutException exception)
            {
                logger.LogWarning("The management service could not be told to refresh {EntitySets}: {Message}", string.Join(", ", entitySets ?? Array.Empty<string>()), exception.Message);
            }
        }

        public void UpdateAmazonS3CompatibleCloudStorageAccount(Service.BLL.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount amazonS3CompatibleCloudStorageAccount) => client.UpdateAmazonS3CompatibleCloudStorageAccount(amazonS3CompatibleCloudStorageAccount);

        /// <summary>
        /// Closes the connection; a faulted or unreachable one is aborted.
        /// </summary>
        public void Dispose()
        {
            if (client == null)
            {
                return;
            }

            try
            {
                if (client.State == CommunicationState.Opened)
                {
                    client.Close();
                }
                else
                {
                    client.Abort();
                }
            }
            catch (Exception exception) when (exception is CommunicationException || exception is TimeoutException)
            {
                logger.LogDebug(exception, "Closing the management service connection failed.");
                client.Abort();
            }
        }

        /// <summary>
        /// Sends this connection's user name and API key, as ClientCultureInfoBehavior does. That behavior shares one inspector
        /// in the process (the console's one signed-in user): here each signed-in user's requests keep their own credentials.
        /// </summary>
        private class CredentialsBehavior : IEndpointBehavior
        {
            private readonly ClientCultureInfoInspector inspector;

            public CredentialsBehavior(string username, string apiKey)
            {
                inspector = new ClientCultureInfoInspector(username, Encryption.EncryptionUtility.Encrypt(apiKey));
            }

            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) => clientRuntime.ClientMessageInspectors.Add(inspector);

            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }

            public void Validate(ServiceEndpoint endpoint) { }
        }
    }
}
