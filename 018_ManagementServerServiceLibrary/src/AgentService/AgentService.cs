using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using AutoMapper;
using EntLib5Logging;
using LicenseServer.Client;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.EqualityComparers;
using ManagementServer.Service.BLL.Jobs.Log;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.Library.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
#if NETFRAMEWORK
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
#endif

namespace ManagementServer.Service.Library.AgentService
{
#if NETFRAMEWORK
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [ExceptionShielding("WCF Exception Shielding")]
#endif
    public class AgentService : AgentServiceBase, IAgentService
    {
        private static readonly ConcurrentDictionary<Guid, Lazy<RegisteredClient>> ClientCallbackList = new ConcurrentDictionary<Guid, Lazy<RegisteredClient>>();
        private static int agentConnectionTimeoutInMinutes = 30;
        private static int agentConnectionStatusCheckIntervalInMinutes = 15;
        private static System.Timers.Timer refreshClientCallbackListTimer;
        private readonly string hubConnectionUrl;
        private readonly IOperationContextProvider operationContextProvider;
        private readonly int? commandTimeoutInSeconds;
        private readonly AgentServiceSettings agentServiceSettings;
        private readonly DeviceComparer deviceComparer;
        private readonly IAgentHubConnectionFactory agentHubConnectionFactory;
        private readonly ILogger<AgentDeviceRepository> logger;

        public AgentService(ExceptionManager exceptionManager,
                            IMapper mapper,
                            IOperationContextProvider operationContextProvider,
                            LogReader logReader,
                            AgentServiceSettings agentServiceSettings,
                            DeviceComparer deviceComparer,
                            IAgentHubConnectionFactory agentHubConnectionFactory,
                            ILogger<AgentDeviceRepository> logger)
            : base(exceptionManager, mapper, logReader)
        {
            this.operationContextProvider = operationContextProvider ?? throw new ArgumentNullException(nameof(operationContextProvider));
            this.agentServiceSettings = agentServiceSettings ?? throw new ArgumentNullException(nameof(agentServiceSettings));
            this.deviceComparer = deviceComparer;
            this.agentHubConnectionFactory = agentHubConnectionFactory;
            this.logger = logger;

            EntLib5Logging.Log.Info("Starting Agent Service...");

            ManagementServerLicenseActivation license = ManagementServerLicenseActivation.GetValidatedLicense(false);
            if (license == null || !license.Enabled)
            {
                EntLib5Logging.Log.Error("The license is disabled and will not accept agent connections.\r\nPlease activate your license using the Central Management Console.");
            }

            AgentService.refreshClientCallbackListTimer = new System.Timers.Timer();
            AgentService.refreshClientCallbackListTimer.Elapsed += OnRefreshClientCallbackListTimerElapsed;
            AgentService.refreshClientCallbackListTimer.AutoReset = false;

            this.commandTimeoutInSeconds = this.GetDatabaseCommandTimeoutInSeconds();
            using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
            {
                var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.MappingEngine, null);
                var agentSettings = applicationSettingsRepository.GetAgentSettings();
                AgentService.agentConnectionStatusCheckIntervalInMinutes = agentSettings.AgentConnectionStatusCheckTimeIntervalMinutes;
                AgentService.agentConnectionTimeoutInMinutes = agentSettings.AgentConnectionTimeoutMinutes;
                this.hubConnectionUrl = applicationSettingsRepository.GetHubConnectionUrl();
            }

            EntLib5Logging.Log.Info("SignalR AgentHub: " + this.hubConnectionUrl);

            AgentService.refreshClientCallbackListTimer.Interval = TimeSpan.FromMinutes(AgentService.agentConnectionStatusCheckIntervalInMinutes).TotalMilliseconds;
            this.CheckCallbackChannels();

            ManagementServerLicenseActivation.ActivateCompleted += OnManagementServerLicenseActivationCompleted;

            EntLib5Logging.Log.Info("Agent Service started successfully.");
        }

        public static void UpdateConnectionStatusCheckSettings(ApplicationSettings updatedSettings)
        {
            if (updatedSettings.AgentConnectionStatusCheckTimeIntervalMinutes != AgentService.agentConnectionStatusCheckIntervalInMinutes)
            {
                AgentService.refreshClientCallbackListTimer.Interval = TimeSpan.FromMinutes(updatedSettings.AgentConnectionStatusCheckTimeIntervalMinutes).TotalMilliseconds;
            }
            AgentService.agentConnectionTimeoutInMinutes = updatedSettings.AgentConnectionTimeoutMinutes;
        }

        void IAgentService.SendMessage(Guid clientId, string message)
        {
            this.BroadcastMessage(clientId, message);
        }

        public virtual Guid Subscribe(Guid agentGuid, string machineName, string defaultGroupHierarchy)
        {
            return this.ExceptionManager.Process(() =>
            {
                var license = ManagementServerLicenseActivation.GetValidatedLicense(false);
                if (license != null && !license.Enabled)
                {
                    throw new Exception("The license is disabled.");
                }

                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    using (DbConnection connection = ((IObjectContextAdapter)context).ObjectContext.Connection)
                    {
                        connection.Open();
                        using (DbTransaction transaction = connection.BeginTransaction())
                        {
                            try
                            {
                                var agentRepository = new AgentRepository(context, this.MappingEngine);
                                var agent = agentRepository.Get(agentGuid);
                                if (agent == null)
                                {
                                    agent = new Agent
                                    {
                                        MachineName = machineName,
                                        FriendlyName = machineName,
                                        GroupId = Group.GetGroupByHierarchy(context, defaultGroupHierarchy).GroupId,
                                        AgentGuid = agentGuid == Guid.Empty ? Guid.NewGuid() : agentGuid,
                                        BackupClientVersionNumber = "12.0" // Assign an older version number if its unknown so we don't get any stale connections disconnecting the client.
                                    };
                                    if (agentRepository.Add(agent))
                                    {
                                        agentGuid = agent.AgentGuid;
                                    }
                                }
                                else
                                {
                                    if (!agent.MachineName.Equals(machineName))
                                    {
                                        agent.MachineName = machineName;
                                        agentRepository.Update(agent);
                                        context.SaveChanges();
                                    }
                                }

                                this.EstablishCallbackChannel(context, agent.AgentGuid);
                                transaction.Commit();
                            }
                            catch
                            {
                                transaction.Rollback();
                                throw;
                            }

                            return agentGuid;
                        }
                    }
                }
            }, ExceptionShieldingPolicyName);
        }

        void IAgentService.Unsubscribe(Guid agentGuid)
        {
            this.ExceptionManager.Process(() => UnsubscribeAgent(agentGuid), ExceptionShieldingPolicyName);
        }

        void IAgentService.ReportNsServiceStatus(Guid agentGuid, bool nsServiceIsAvailble)
        {
            this.EstablishCallbackChannel(agentGuid);

            Lazy<RegisteredClient> registeredClientLazy;
            if (ClientCallbackList.TryGetValue(agentGuid, out registeredClientLazy))
            {
                registeredClientLazy.Value.IsNsServiceAvailable = nsServiceIsAvailble;
            }
        }

        void IAgentService.KeepConnection(Guid agentGuid)
        {
            this.EstablishCallbackChannel(agentGuid);
        }

        long IAgentService.ReportNewJobHistory(Guid agentGuid, JobType jobType, string jobName, DateTime startDateTime)
        {
            return this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.MappingEngine, null);
                    var jobHistoryRepository = new JobHistoryRepository(context, applicationSettingsRepository, this.LogReader);
                    var jobHistory = jobHistoryRepository.CreateNewJobHistory(agentGuid, (ManagementServer.Service.BLL.JobType)jobType, jobName, startDateTime);
                    if (jobHistory == null)
                    {
                        return 0;
                    }
                    this.NotifyJobUpdatedAsync(context, agentGuid, jobHistory.JobId);
                    return jobHistory.JobId;
                }
            }, ExceptionShieldingPolicyName);
        }

        [Obsolete("Kept for backward compatibility.  Use UpdateJobHistory2 instead.")]
        void IAgentService.UpdateJobHistory(Guid agentGuid, long jobID, ManagementServer.Service.BLL.JobStatus jobStatus, DateTime endDateTimeUTC)
        {
            this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.MappingEngine, null);
                    var jobHistoryRepository = new JobHistoryRepository(context, applicationSettingsRepository, this.LogReader);
                    var updatedJobHistory = jobHistoryRepository.UpdateJobHistory(agentGuid, jobID, (byte)jobStatus, endDateTimeUTC);
                    if (updatedJobHistory != null)
                    {
                        this.NotifyJobUpdatedAsync(context, agentGuid, updatedJobHistory.JobId);
                    }
                }
            }, ExceptionShieldingPolicyName);
        }

        void IAgentService.UpdateJobHistory2(Guid agentGuid, long jobID, byte jobStatus, DateTime endDateTimeUTC)
        {
            this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.MappingEngine, null);
                    var jobHistoryRepository = new JobHistoryRepository(context, applicationSettingsRepository, this.LogReader);
                    var updatedJobHistory = jobHistoryRepository.UpdateJobHistory(agentGuid, jobID, jobStatus, endDateTimeUTC);
                    if (updatedJobHistory != null)
                    {
                        this.NotifyJobUpdatedAsync(context, agentGuid, updatedJobHistory.JobId);
                    }
                }
            }, ExceptionShieldingPolicyName);
        }

        void IAgentService.UpdateJobHistory3(Guid agentGuid, JobHistory jobHistory)
        {
            this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.MappingEngine, null);
                    var jobHistoryRepository = new JobHistoryRepository(context, applicationSettingsRepository, this.LogReader);
                    var mappedJobHistory = this.MappingEngine.Map<JobHistory, ManagementServer.Service.BLL.JobHistory>(jobHistory);
                    var updatedJobHistory = jobHistoryRepository.UpdateJobHistory(agentGuid, mappedJobHistory);
                    if (updatedJobHistory != null)
                    {
                        this.NotifyJobUpdatedAsync(context, agentGuid, updatedJobHistory.JobId);
                    }
                }
            }, ExceptionShieldingPolicyName);
        }

        DateTime? IAgentService.GetLastReportedJobHistoryDateTime(Guid agentGuid)
        {
            return this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.MappingEngine, null);
                    var jobHistoryRepository = new JobHistoryRepository(context, applicationSettingsRepository, this.LogReader);
                    return jobHistoryRepository.GetAgentLastReportedJobHistoryDateTime(agentGuid);
                }
            }, ExceptionShieldingPolicyName);
        }

        job_history IAgentService.GetLastJobHistory(Guid agentGuid)
        {
            return this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(false, false, commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.MappingEngine, null);
                    var jobHistoryRepository = new JobHistoryRepository(context, applicationSettingsRepository, this.LogReader);
                    var jobHistory = jobHistoryRepository.GetLastAgentJobHistory(agentGuid);
                    return this.MappingEngine.Map<job_history>(jobHistory);
                }
            }, ExceptionShieldingPolicyName);
        }

        void IAgentService.UpdateBackupLog(Guid agentGuid, long jobID, byte[] jobLog, LogFileType logFileType)
        {
            this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.MappingEngine, null);
                    var jobHistoryRepository = new JobHistoryRepository(context, applicationSettingsRepository, this.LogReader);
                    jobHistoryRepository.UpdateJobLog(agentGuid, jobID, jobLog, (ManagementServer.Common.LogFileType)logFileType);

                    // After updating the log, commit the transaction.
                    context.SaveChanges();
                }
            }, ExceptionShieldingPolicyName);
        }

        List<BackupPolicyBasicData> IAgentService.GetBackupPolicies(Guid agentGuid)
        {
            return this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var storageServerRepository = new StorageServerRepository(context, this.MappingEngine);
                    var storageServerGroupRepository = new StorageServerGroupRepository(context, this.MappingEngine, storageServerRepository);
                    var userRepository = new UserRepository(context, this.MappingEngine, storageServerGroupRepository);
                    var agentRepository = new AgentRepository(context, this.MappingEngine);
                    var policyRepository = new PolicyRepository(context, userRepository, agentRepository);

                    long agentId = agentRepository.GetAgentId(agentGuid);

                    var policies = policyRepository.GetBackupPoliciesForAgent(agentId);
                    return this.MappingEngine.Map<List<BackupPolicyBasicData>>(policies);
                }
            }, ExceptionShieldingPolicyName);
        }

        [Obsolete("Kept for backward compatibility for agents prior to 19.8.611. Use the GetBackupPolicy2 method instead.")]
        public ManagementServer.Service.Library.AgentService.BackupPolicy GetBackupPolicy(Guid agentGuid, long policyID)
        {
            return this.ExceptionManager.Process(() =>
            {
                var policy2 = this.GetBackupPolicy2(agentGuid, policyID);
                return this.MappingEngine.Map<ManagementServer.Service.Library.AgentService.BackupPolicy>(policy2);
            }, ExceptionShieldingPolicyName);
        }

        public ManagementServer.Service.Library.AgentService.BackupPolicy2 GetBackupPolicy2(Guid agentGuid, long policyID)
        {
            return this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    var agentRepository = new AgentRepository(context, this.MappingEngine);
                    var agentObject = agentRepository.Get(agentGuid);

                    this.EstablishCallbackChannel(context, agentGuid);
                    var storageServerRepository = new StorageServerRepository(context, this.MappingEngine);
                    var storageServerGroupRepository = new StorageServerGroupRepository(context, this.MappingEngine, storageServerRepository);
                    var userRepository = new UserRepository(context, this.MappingEngine, storageServerGroupRepository);
                    var policyRepository = new PolicyRepository(context, userRepository, agentRepository);
                    var policy2 = policyRepository.GetBackupPolicy(policyID, null, agentObject.AgentId, BackupPolicyType.Agent, BackupPolicyCategory.All);
                    return this.MappingEngine.Map<BackupPolicy2>(policy2);
                }
            }, ExceptionShieldingPolicyName);
        }

        List<custom_selection_paths> IAgentService.GetCustomSelectionPaths(Guid agentGuid, long customSelectionId)
        {
            return this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(false, false, commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);

                    var customSelectionPaths = CustomSelection.GetCustomSelectionPaths(context, customSelectionId);
                    return this.MappingEngine.Map<List<custom_selection_paths>>(customSelectionPaths);
                }
            }, ExceptionShieldingPolicyName);
        }

        [Obsolete("Kept for backward compatibility.  Use SendReceiveAgentSettings instead.")]
        void IAgentService.ReportBackupClientDetails(Guid agentGuid,
                                                     int osPlatformId,
                                                     string osName,
                                                     string osEdition,
                                                     string osServicePack,
                                                     int osArchitecture,
                                                     string osVersion,
                                                     string backupClientType,
                                                     string backupClientVersionNumber,
                                                     string backupClientLicenseType,
                                                     string backupClientLicense,
                                                     int backupClientOemId)
        {
            this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var agentRepository = new AgentRepository(context, this.MappingEngine);
                    var agentDeviceRepository = new AgentDeviceRepository(context, this.MappingEngine, agentRepository, deviceComparer, logger);

                    agentRepository.UpdateBackupClientDetails(agentGuid, osPlatformId, osName, osEdition, osServicePack, osArchitecture, osVersion, backupClientType,
                                                              backupClientVersionNumber, backupClientLicenseType, backupClientLicense, backupClientOemId, agentDeviceRepository);

                    // After updating the Backup Client details, commit the transaction.
                    context.SaveChanges();
                }
            }, ExceptionShieldingPolicyName);
        }

        [Obsolete("Kept for backward compatibility.  Use SendReceiveAgentSettings instead.")]
        void IAgentService.ReportBackupClientXSPAccount(Guid agentGuid, string backupClientXSPAccount)
        {
            this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var agentRepository = new AgentRepository(context, this.MappingEngine);
                    agentRepository.UpdateBackupClientXspAccount(agentGuid, backupClientXSPAccount);

                    // After updating the Backup Client details, commit the transaction.
                    context.SaveChanges();
                }
            }, ExceptionShieldingPolicyName);
        }

        [Obsolete("Kept for backward compatibility for agents prior to 19.8.611. Use the ActivateBackupPolicy2 method instead.")]
        void IAgentService.ActivateBackupPolicy(Guid agentGuid, ManagementServer.Service.Library.AgentService.BackupPolicy clientBackupPolicy, string userName)
        {
            this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var storageServerRepository = new StorageServerRepository(context, this.MappingEngine);
                    var storageServerGroupRepository = new StorageServerGroupRepository(context, this.MappingEngine, storageServerRepository);
                    var userRepository = new UserRepository(context, this.MappingEngine, storageServerGroupRepository);
                    var agentRepository = new AgentRepository(context, this.MappingEngine);
                    var policyRepository = new PolicyRepository(context, userRepository, agentRepository);

                    var agentObject = agentRepository.Get(agentGuid);

                    var backupPolicy2 = this.MappingEngine.Map<ManagementServer.Service.Library.AgentService.BackupPolicy, ManagementServer.Service.BLL.BackupPolicy2>(clientBackupPolicy);
                    policyRepository.CreateBackupPolicy(backupPolicy2, null, agentObject.AgentId, userName);
                }
            }, ExceptionShieldingPolicyName);
        }

        void IAgentService.ActivateBackupPolicy2(Guid agentGuid, ManagementServer.Service.Library.AgentService.BackupPolicy2 clientBackupPolicy, string userName)
        {
            this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var storageServerRepository = new StorageServerRepository(context, this.MappingEngine);
                    var storageServerGroupRepository = new StorageServerGroupRepository(context, this.MappingEngine, storageServerRepository);
                    var userRepository = new UserRepository(context, this.MappingEngine, storageServerGroupRepository);
                    var agentRepository = new AgentRepository(context, this.MappingEngine);
                    var policyRepository = new PolicyRepository(context, userRepository, agentRepository);

                    var agentObject = agentRepository.Get(agentGuid);

                    var backupPolicy2 = this.MappingEngine.Map<ManagementServer.Service.Library.AgentService.BackupPolicy2, ManagementServer.Service.BLL.BackupPolicy2>(clientBackupPolicy);
                    policyRepository.CreateBackupPolicy(backupPolicy2, null, agentObject.AgentId, userName);
                }
            }, ExceptionShieldingPolicyName);
        }

        void IAgentService.AddAgentDevice(Guid agentGuid, AgentDevice newAgentDevice)
        {
            this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var agentRepository = new AgentRepository(context, this.MappingEngine);
                    var agentDeviceRepository = new AgentDeviceRepository(context, this.MappingEngine, agentRepository, deviceComparer, logger);
                    var agent = agentRepository.Get(agentGuid);

                    newAgentDevice.AgentId = agent.AgentId;
                    var mappedAgentDevice = this.MappingEngine.Map<ManagementServer.Service.Library.AgentService.AgentDevice, ManagementServer.Service.BLL.AgentDevice>(newAgentDevice);
                    agentDeviceRepository.AddDevice(mappedAgentDevice, true);

                    // Every time we add a new Agent Device, commit the transaction.
                    context.SaveChanges();
                }
            }, ExceptionShieldingPolicyName);
        }

        void IAgentService.UpdateDeviceStatus(Guid agentGuid, int deviceType, long deviceIdOnManagementServer, string deviceStatusType, string deviceStatus)
        {
            this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var agentRepository = new AgentRepository(context, this.MappingEngine);
                    var agentDeviceRepository = new AgentDeviceRepository(context, this.MappingEngine, agentRepository, deviceComparer, logger);
                    var agent = agentRepository.Get(agentGuid);

                    agentDeviceRepository.UpdateDeviceStatus(agent.AgentId, deviceType, deviceIdOnManagementServer, deviceStatusType, deviceStatus);
                }
            }, ExceptionShieldingPolicyName);
        }

        public virtual AgentSettings SendReceiveAgentSettings(Guid agentGuid, AgentSettings agentSettings)
        {
            return this.ExceptionManager.Process(() =>
            {
                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                {
                    this.EstablishCallbackChannel(context, agentGuid);
                    var agentRepository = new AgentRepository(context, this.MappingEngine);
                    var agentDeviceRepository = new AgentDeviceRepository(context, this.MappingEngine, agentRepository, deviceComparer, logger);

                    // Get the agent settings we got from this agent.
                    var reportedAgentSettings = this.MappingEngine.Map<ManagementServer.Service.Library.AgentService.AgentSettings, ManagementServer.Service.BLL.AgentSettings>(agentSettings);
                    // Update the policies and settings we got from the agent.
                    var agentSettingsToSend = agentRepository.UpdateAgentSettings(agentGuid, reportedAgentSettings, agentDeviceRepository);
                    // Send the Server Policies and Container Export Cache to the agent.
                    return this.MappingEngine.Map<AgentSettings>(agentSettingsToSend);
                }
            }, ExceptionShieldingPolicyName);
        }

        public void DisconnectAllAgents()
        {
            Parallel.ForEach(AgentService.ClientCallbackList.Keys, ((agentGuid) =>
            {
                UnsubscribeAgent(agentGuid);
            }));
        }

        internal static void RemoveClientMachine(ManagementServerDatabase context, IMapper mappingEngine, Guid agentGuid)
        {
            if (agentGuid == Guid.Empty)
            {
                return;
            }

            Lazy<RegisteredClient> value;
            if (!ClientCallbackList.TryRemove(agentGuid, out value))
            {
                return;
            }

            var registeredClient = value.Value;

            OnAgentDisconnected(context, mappingEngine, registeredClient.AgentId);

            Task.Run(async () =>
            {
                await registeredClient.InvokeMethodOnAgentHubProxyAsync("AgentDisconnected");
                await registeredClient.AgentHubConnection.StopAsync();
            });
        }

        internal static IEnumerable<RegisteredClient> GetRegisteredClientList()
        {
            var registeredClients = ClientCallbackList.Values.Select(x => x.Value);
            return registeredClients;
        }

        internal static int GetRegisteredClientsCount()
        {
            return ClientCallbackList.Count;
        }

        internal static IAgentServiceCallback GetClientCallback(Guid agentGuid)
        {
            Lazy<RegisteredClient> registeredClientLazy;
            if (AgentService.ClientCallbackList.TryGetValue(agentGuid, out registeredClientLazy))
            {
                return registeredClientLazy.Value.Callback;
            }
            return null;
        }

        internal static RegisteredClient GetRegisteredClient(Guid agentGuid)
        {
            Lazy<RegisteredClient> registeredClientLazy;
            if (ClientCallbackList.TryGetValue(agentGuid, out registeredClientLazy))
            {
                return registeredClientLazy.Value;
            }
            return null;
        }

        internal void CheckCallbackChannels()
        {
            if (!AgentService.ClientCallbackList.Any())
            {
                AgentService.refreshClientCallbackListTimer.Start();
                return;
            }

            List<long> agentsToCheckIds;
            using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
            {
                var agentRepository = new AgentRepository(context, this.MappingEngine);
                agentsToCheckIds = agentRepository.GetAgentIdsNotSeenSinceDate(AgentService.ClientCallbackList.Values.Select(c => c.Value.AgentId).ToList(), DateTime.UtcNow.AddMinutes(-AgentService.agentConnectionTimeoutInMinutes));
            }
            if (!agentsToCheckIds.Any())
            {
                AgentService.refreshClientCallbackListTimer.Start();
                return;
            }

            var inactiveClientCallbacks = AgentService.ClientCallbackList.Values.Where(c => agentsToCheckIds.Contains(c.Value.AgentId)).Select(x => x.Value).ToArray();

            using (var remaining = new CountdownEvent(1))
            {
                for (int i = 0; i < inactiveClientCallbacks.Length; i++)
                {
                    var inactiveClient = inactiveClientCallbacks[i];
                    remaining.AddCount();
                    ThreadPool.QueueUserWorkItem((state) =>
                    {
                        try
                        {
                            if (inactiveClient.SupportsPing)
                            {
                                inactiveClient.Callback.Ping();
                                using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                                {
                                    var agentRepository = new AgentRepository(context, this.MappingEngine);
                                    agentRepository.UpdateActivityDate(inactiveClient.AgentGuid);
                                }
                            }
                            else
                            {
                                inactiveClient.Callback.HandleBackupPoliciesChanged();
                            }
                        }
                        catch (Exception)
                        {
                            using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                            {
                                RemoveClientMachine(context, this.MappingEngine, inactiveClient.AgentGuid);
                            }
                        }
                        finally
                        {
                            remaining.Signal();
                        }
                    });
                }

                remaining.Signal();
                remaining.Wait();

                AgentService.refreshClientCallbackListTimer.Start();
            }
        }

        private static void OnAgentDisconnected(ManagementServerDatabase context, IMapper mappingEngine, long agentId)
        {
            var agentRepository = new AgentRepository(context, mappingEngine);

            var agent = agentRepository.GetAgentById(agentId);
            if (agent != null)
            {
                agent.IsConnected = false;
                agentRepository.Update(agent);
                context.SaveChanges();
            }
        }

        private void OnClientClosed(object sender, EventArgs e)
        {
            var remoteMachine = sender as IAgentServiceCallback;

            using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
            {
                this.RemoveClientMachine(context, this.MappingEngine, remoteMachine);
            }
        }

        private void OnClientFaulted(object sender, EventArgs e)
        {
            var remoteMachine = sender as IAgentServiceCallback;
            using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
            {
                this.RemoveClientMachine(context, this.MappingEngine, remoteMachine);
            }
        }

        private void RemoveClientMachine(ManagementServerDatabase context, IMapper mappingEngine, IAgentServiceCallback remoteMachine)
        {
            if (remoteMachine != null)
            {
                var registeredClient = AgentService.ClientCallbackList.Values.SingleOrDefault(x => x.Value.Callback == remoteMachine);
                if (registeredClient != null)
                {
                    RemoveClientMachine(context, mappingEngine, registeredClient.Value.AgentGuid);
                }
            }
        }

        private void BroadcastMessage(Guid clientId, string message)
        {
            ThreadPool.QueueUserWorkItem((state) =>
            {
                // Broadcast the message to all Agents.
                Parallel.ForEach(AgentService.ClientCallbackList.Values, (lazyClient) =>
                {
                    var client = lazyClient.Value;
                    try
                    {
                        client.Callback.HandleMessage(message);
                    }
                    catch (Exception)
                    {
                        using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
                        {
                            RemoveClientMachine(context, this.MappingEngine, client.AgentGuid);
                        }
                    }
                });
            });
        }

        private void EstablishCallbackChannel(Guid agentGuid)
        {
            using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
            {
                this.EstablishCallbackChannel(context, agentGuid);
            }
        }

        private void EstablishCallbackChannel(ManagementServerDatabase context, Guid agentGuid)
        {
            var agentRepository = new AgentRepository(context, this.MappingEngine);
            var agent = agentRepository.Get(agentGuid);
            if (agent == null)
            {
                return;
            }

            agent.IsConnected = true;

#if NETFRAMEWORK
            // Collect the client IP that just connected and update the database.
            MessageProperties properties = (MessageProperties)this.operationContextProvider.IncomingMessageProperties;
            var endpointProperty = properties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
            string clientIp = endpointProperty?.Address;
            agent.IpAddress = clientIp;
#endif
            agent.LastActivityDate = DateTime.UtcNow;

            agentRepository.Update(agent);
            context.SaveChanges();

            // We cannot reliably determine if a given session has newly established if
            // the Agent is establishing multiple sessions simultaneously.  We need to
            // serialize new session creation per Agent GUID.

            var remoteMachine = this.operationContextProvider.GetCallbackChannel();
            var channel = this.operationContextProvider.Channel;
            _ = AgentService.ClientCallbackList.GetOrAdd(agent.AgentGuid, agentGuid2 => new Lazy<RegisteredClient>(() =>
            {
                // Perform the callback machine addition.
                string hubUrl = String.Empty;
                int indexOfHubPath = this.hubConnectionUrl.LastIndexOf("/signalr");
                if (indexOfHubPath >= 0)
                {
                    hubUrl = this.hubConnectionUrl.Remove(indexOfHubPath);
                }
                var agentHubConnection = this.agentHubConnectionFactory.Create($"{hubUrl}/AgentHub?agentGuid={agent.AgentGuid}");
                var agentHubConnectionStartTask = agentHubConnection.StartAsync();

                channel.Faulted += OnClientFaulted;
                channel.Closed += OnClientClosed;
                channel.OperationTimeout = this.agentServiceSettings.OperationTimeout;

                return new RegisteredClient
                {
                    AgentGuid = agent.AgentGuid,
                    AgentId = agent.AgentId,
                    Callback = remoteMachine,
                    IsNsServiceAvailable = false,
                    SupportsPing = (agent.BackupClientVersionNumber != null && agent.BackupClientVersionNumber != "12.0"),
                    AgentHubConnection = agentHubConnection,
                    AgentHubConnectionStartTask = agentHubConnectionStartTask,
                };
            })).Value;
        }

        private void OnRefreshClientCallbackListTimerElapsed(object sender, ElapsedEventArgs e)
        {
            this.CheckCallbackChannels();
        }

        private void OnManagementServerLicenseActivationCompleted(ManagementServerLicenseActivation licenseActivation)
        {
            this.ApplyLicense(licenseActivation);
        }

        private void ApplyLicense(ManagementServerLicenseActivation license)
        {
            if (license != null && !license.Enabled)
            {
                this.DisconnectAllAgents();
            }
        }

        private void UnsubscribeAgent(Guid agentGuid)
        {
            using (var context = new ManagementServerDatabase(commandTimeoutInSeconds))
            {
                var agentRepository = new AgentRepository(context, this.MappingEngine);
                agentRepository.UpdateActivityDate(agentGuid);
                RemoveClientMachine(context, this.MappingEngine, agentGuid);
            }
        }

        private async Task NotifyJobUpdatedAsync(ManagementServerDatabase context, Guid agentGuid, long jobId)
        {
            var agentRepository = new AgentRepository(context, this.MappingEngine);
            var agent = agentRepository.Get(agentGuid);
            if (agent == null)
            {
                return;
            }

            if (ClientCallbackList.TryGetValue(agentGuid, out var registeredClientRef))
            {
                await registeredClientRef.Value.InvokeMethodOnAgentHubProxyAsync("UpdateJob", jobId);
            }
        }
    }
}
