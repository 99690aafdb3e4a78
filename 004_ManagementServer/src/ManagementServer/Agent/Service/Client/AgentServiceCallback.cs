/*
 * Implements the WCF callback contract through which the management server drives this backup
 * agent, turning each call into work on the injected collaborators: callbackSupport for the backup
 * engine, policyManager for backup policies, deviceManager, pathFinder, xspDevice, monitor and
 * configuration. Results come back as arrays or objects of the AgentService data types. Several
 * handlers catch failures and rethrow them as FaultException<AgentFault> carrying the agent guid.
 * Handlers that need an idle engine first call ThrowIfBusy, which raises a BackupClientBusyFault.
 * Backup jobs are listed from the engine's scripts and matched to tracked policies by name.
 * Restores are started and then recognised by the running script name "cmcrestore".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using AutoMapper;
using BackupClientEngineControlLib;
using ManagementServer.Agent.Service.AgentService;
using ManagementServer.Agent.Service.Client.Exceptions;

namespace ManagementServer.Agent.Service.Client
{
    /// <summary>
    /// ConcurrencyMode.Multiple lets WCF dispatch several callbacks on this one instance at the
    /// same time. Every field is readonly, so any state changed by concurrent calls lives in the
    /// collaborators, not here.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    public sealed class AgentServiceCallback : AgentService.IAgentServiceCallback
    {
        /// <summary>
        /// Every handler that logs writes through this logger. The flow appears on the failure
        /// paths and in the diagnostic ping.
        /// </summary>
        private readonly ALVONO.ILogger logger;
        /// <summary>
        /// Most engine-facing work goes through this object: job start and stop, running-job info,
        /// script and device lists, restores, credential tests, and the agent guid put into faults.
        /// </summary>
        private readonly ICallbackSupport callbackSupport;
        private readonly IDeviceManager deviceManager;
        /// <summary>
        /// Tracks backup policies, activates, adds, updates and deletes them, and pushes them to or
        /// removes them from the client by name.
        /// </summary>
        private readonly IPolicyManager policyManager;
        /// <summary>
        /// Re-reads backup policies from the management server, either directly or on a thread-pool
        /// thread through RestartAgentMonitorTimer.
        /// </summary>
        private readonly IMonitor monitor;
        private readonly IXspDevice xspDevice;
        private readonly IPathFinder pathFinder;
        /// <summary>
        /// Decides whether virtualization is enabled and supplies the hypervisor list that
        /// GetHypervisors maps.
        /// </summary>
        private readonly ALVONO.IConfiguration configuration;
        private readonly ALVONO.IHypervisorFactory hypervisorFactory;
        private readonly ALVONO.IVirtualMachineFactory virtualMachineFactory;
        private readonly ALVONO.ISettingsFactory settingsFactory;
        private readonly ALVONO.IJobFactory jobFactory;
        /// <summary>
        /// Used only by GetHypervisors, to map the configuration's hypervisor list to the service's
        /// Hypervisor type.
        /// </summary>
        private readonly IMapper mapper;

        /// <summary>
        /// Stores each dependency as given and calls none of them, so building the callback has no
        /// side effects on the engine or the server.
        /// </summary>
        public AgentServiceCallback(ALVONO.ILogger logger, 
            ICallbackSupport callbackSupport,
            IDeviceManager deviceManager,
            IPolicyManager policyManager, 
            IMonitor monitor,
            IXspDevice xspDevice,
            IPathFinder pathFinder,
            ALVONO.IConfiguration configuration,
            ALVONO.IHypervisorFactory hypervisorFactory,
            ALVONO.IVirtualMachineFactory virtualMachineFactory,
            ALVONO.IJobFactory jobFactory, ALVONO.ISettingsFactory settingsFactory,
            IMapper mapper)
        {
            this.logger = logger;
            this.callbackSupport = callbackSupport;
            this.deviceManager = deviceManager;
            this.policyManager = policyManager;
            this.monitor = monitor;
            this.xspDevice = xspDevice;
            this.pathFinder = pathFinder;
            this.configuration = configuration;
            this.hypervisorFactory = hypervisorFactory;
            this.virtualMachineFactory = virtualMachineFactory;
            this.jobFactory = jobFactory;
            this.settingsFactory = settingsFactory;
            this.mapper = mapper;
        }

        /// <summary>
        /// Activation runs in a fixed order. The policy is read locally, sent to the server under
        /// the agent's guid, purged locally only after the server accepted it, and then the policy
        /// list is re-read. A failure at any step skips all later steps.
        /// </summary>
        void AgentService.IAgentServiceCallback.HandleActivateClientBackupPolicy(string userName, string clientPolicyName)
        {
            // ActivatePolicy fills both of these through its ref parameters. The file name is
            // later handed to PurgePolicy, so it must come from the same call.
            var backupPolicy = new BackupPolicy();
            var backupPolicyFilename = string.Empty;
            // Stays Guid.Empty if ActivatePolicy or creating the client wrapper fails, so faults
            // raised before that point carry an empty guid.
            var agentGuid = Guid.Empty;

            try
            {
                this.policyManager.ActivatePolicy(clientPolicyName, userName, 
                    ref backupPolicy, ref backupPolicyFilename);
                // A server client is taken from the singleton here. Its AgentGuid identifies this
                // agent both in the activation call and in any fault raised after it.
                var wrapper = AgentServiceClientSingleton.Instance.Create();
                agentGuid = wrapper.AgentGuid;
                wrapper.ActivateBackupPolicy(agentGuid, backupPolicy, userName);
                // Runs only after the server call returned without a fault. A rejected policy
                // therefore keeps its local file.
                this.policyManager.PurgePolicy(clientPolicyName, backupPolicyFilename);
                // Re-reads the policies synchronously on this callback's thread, unlike the
                // thread-pool path used by HandleBackupPoliciesChanged and HandleStartBackupJob.
                this.monitor.MonitorBackupPolicies();
            }
            catch (FaultException<AgentService.ServiceFault> ex)
            {
                // The server rejected the activation. Its fault message is wrapped for the caller
                // and not logged here.
                throw new FaultException<AgentService.AgentFault>(new AgentService.AgentFault
                {
                    AgentGuid = agentGuid,
                    Message = String.Format("An error occurred while activating backup policy \"{0}\" on the server: \n{1}",
                                            clientPolicyName,
                                            ex.Message)
                });
            }
            catch (FaultException<AgentService.ValidationFault> ex)
            {
                // Only the first validation detail's message reaches the caller. For a fault with
                // details "Name missing" and "Path missing", the message ends with "Name missing".
                throw new FaultException<AgentService.AgentFault>(new AgentService.AgentFault 
                { 
                    AgentGuid = agentGuid, 
                    Message = String.Format("A validation error occurred while activating backup policy \"{0}\" on the server: \n{1}",
                                            clientPolicyName,
                                            ex.Detail.Details[0].Message)
                });
            }
            catch (Exception ex)
            {
                // The only branch of this handler that logs. It also puts the full exception text,
                // stack included, into the fault message.
                logger.Error(string.Format("Error getting policy item data from client: {0}", ex));
                throw new FaultException<AgentService.AgentFault>(new AgentService.AgentFault
                {
                    AgentGuid = agentGuid,
                    Message = String.Format("An error occurred while getting backup policy \"{0}\" on the client: \n{1}",
                                            clientPolicyName,
                                            ex)
                });
            }            
        }

        /// <summary>
        /// The busy check sits outside the try, so a busy engine reaches the caller as
        /// BackupClientBusyFault rather than being wrapped into an AgentFault by the catch below.
        /// </summary>
        AgentService.CallbackActionResult AgentService.IAgentServiceCallback.HandleEmptyAgentXspDeviceTemporaryFolder(AgentService.AgentXspDevice agentXspDevice)
        {
            this.ThrowIfBusy();

            try
            {
                return this.xspDevice.EmptyTemporaryFolderXsp();
            }
            catch (Exception ex)
            {
                // The same text, including the full exception, is written to the log and sent in
                // the fault.
                var message = string.Format("An error occurred while attempting to empty the xSP temp folder.\n{0}", ex);
                logger.Error(message);
                throw new FaultException<AgentService.AgentFault>(new AgentService.AgentFault
                {
                    AgentGuid = this.callbackSupport.AgentGuid,
                    Message = message
                });
            }
        }

        /// <summary>
        /// The attribute is set with error true, so any code that calls this member through its own
        /// declaration fails to compile. A call arriving over the channel still reaches the throw
        /// below.
        /// </summary>
        [Obsolete("This method is deprecated.  Use GetBackupJobs instead.", true)]
        string[] AgentService.IAgentServiceCallback.HandleGetBackupJobs()
        {
            throw new NotSupportedException("This method is deprecated.  Use GetBackupJobs instead.");
        }

        void AgentService.IAgentServiceCallback.HandleMessage(string message)
        {
        }

        /// <summary>
        /// Like the xSP handler, the busy check comes before the try, so the busy fault passes
        /// through unwrapped.
        /// </summary>
        bool AgentService.IAgentServiceCallback.HandleRestartBackupService()
        {
            this.ThrowIfBusy();
            try
            {
                return this.callbackSupport.RestartBackupService();
            }
            catch (Exception ex)
            {
                logger.Error("Error restarting the backup service\n" + ex);
                throw new FaultException<AgentService.AgentFault>(new AgentService.AgentFault
                {
                    AgentGuid = this.callbackSupport.AgentGuid,
                    Message = string.Format("An error occurred while attempting to restart the backup service.\n{0}", ex)
                });
            }
        }

        [Obsolete("This method is deprecated.  Use StopJob instead.", true)]
        void AgentService.IAgentServiceCallback.HandleStopJob(long jobId)
        {
            throw new NotSupportedException("This method is deprecated.  Use StopJob instead.");
        }

        /// <summary>
        /// Only the license update is guarded. GetApplicationInformation runs after it succeeds, so
        /// the returned information reflects the new key, and a failure there is not wrapped into
        /// an AgentFault.
        /// </summary>
        AgentService.ApplicationInformation AgentService.IAgentServiceCallback.HandleUpdateBackupClientLicense(string licenseKey)
        {
            try
            {
                this.callbackSupport.UpdateClientLicense(licenseKey);
            }
            catch (Exception ex)
            {
                logger.Error("Error updating the client license.\n" + ex);
                // Unlike the restart handler, only ex.Message is sent here. The full exception
                // goes only to the log.
                throw new FaultException<AgentService.AgentFault>(new AgentService.AgentFault
                {
                    AgentGuid = this.callbackSupport.AgentGuid,
                    Message = string.Format("An error occurred while attempting to update the backup client license.\n{0}", ex.Message)
                });
            }
            return this.callbackSupport.GetApplicationInformation();
        }
        /// <summary>
        /// Returns nothing. Its only effect is the optional diagnostic log line in HandlePing.
        /// </summary>
        void AgentService.IAgentServiceCallback.Ping()
        {
            this.HandlePing();
        }

        /// <summary>
        /// pathFinder appends the children of path that match the type flags to the list. The "*.*"
        /// pattern does not narrow them by extension.
        /// </summary>
        AgentService.BackupSourceObject[] AgentService.IAgentServiceCallback.HandleGetBackupSourceObjects(string path, int backupSourceObjectsTypesFlags)
        {
            var items = new List<AgentService.BackupSourceObject>();
            this.pathFinder.FindSubPaths(path, "*.*", ref items, backupSourceObjectsTypesFlags);
            return items.ToArray();
        }

        /// <summary>
        /// Without a path the agent's devices are listed (only system devices when only the system type is asked
        /// for); below a device, its folders and .nbd backup files.
        /// </summary>
        AgentService.BackupDestinationObject[] AgentService.IAgentServiceCallback.HandleGetBackupDestinationObjects(string path, int types)
        {
            var items = new List<AgentService.BackupDestinationObject>();
            if (string.IsNullOrEmpty(path))
            {
                // The flag tells GetDeviceList to list only system devices when types has no bits
                // beyond System. For types equal to System or to 0, the masked value equals types
                // and the flag is true. If types adds any other bit, the flag is false.
                this.callbackSupport.GetDeviceList(ref items, (types & ManagementServer.Common.DeviceTypes.System) == types);
                return items.ToArray();
            }

            var sources = new List<AgentService.BackupSourceObject>();
            // Only folders and .nbd files are looked for under a device path. The same types flags
            // are passed through to the search.
            this.pathFinder.FindSubPaths(path, "*.nbd", ref sources, types);
            foreach (var source in sources)
            {
                // Folders keep their name and report children. Files are backup sets, shown
                // without the extension and with no children, so "weekly.nbd" is listed as
                // "weekly".
                var isFolder = source.Type == AgentService.BackupSourceObjectType.Folder;
                items.Add(new AgentService.BackupDestinationObject
                {
                    Path = source.Path,
                    Name = isFolder ? source.Name : Path.GetFileNameWithoutExtension(source.Name),
                    HasChildren = isFolder
                });
            }
            return items.ToArray();
        }

        void AgentService.IAgentServiceCallback.HandleStartBackupJob(string jobName)
        {
            // The policies are re-read beside the start: the job runs as the engine holds it now.
            this.RestartAgentMonitorTimer();
            // Starts the script by name. No busy check is made here before the start.
            this.callbackSupport.JobStart(jobName);
        }

        AgentService.RestoreMedia[] AgentService.IAgentServiceCallback.HandleGetRestoreMediaList(AgentService.RestoreMedia restoreMedia)
        {
            var items = new List<AgentService.RestoreMedia>();
            // callbackSupport fills the list. The restoreMedia argument selects what is
            // enumerated, and null input is handled there, not here.
            this.callbackSupport.GetRestoreMediaList(ref items, restoreMedia);
            return items.ToArray();
        }

        AgentService.BackupSourceObject[] AgentService.IAgentServiceCallback.HandleGetRestoreObjects(AgentService.RestoreMedia media, string sessionName, string path, string secretKey)
        {
            var items = new List<AgentService.BackupSourceObject>();
            // The key arrives encrypted and is decrypted only here, right before it is used to read the media.
            this.callbackSupport.GetRestoreObjects(ref items, media, sessionName, path, Encryption.EncryptionUtility.Decrypt(secretKey));
            return items.ToArray();
        }

        AgentService.StartJobStatus AgentService.IAgentServiceCallback.HandleStartRestoreJob(AgentService.RestorePolicy restorePolicy)
        {
            // Returns the engine's start status as is. Unlike the long-returning StartRestoreJob,
            // this handler does not look up the id of the job it started.
            return this.callbackSupport.StartRestoreJob(restorePolicy);
        }

        void AgentService.IAgentServiceCallback.HandleBackupPoliciesChanged()
        {
            // Queues the re-read and returns at once, so the server's call completes before the
            // new policies are loaded.
            this.RestartAgentMonitorTimer();
        }

        bool AgentService.IAgentServiceCallback.HandleTestEmailSettings(AgentService.BasePolicySettings settings)
        {
            // The settings object is passed through with the password still encrypted. The
            // decrypted SMTP password travels as a separate argument.
            return this.callbackSupport.TestEmailSettings(settings, Encryption.EncryptionUtility.Decrypt(settings.EmailSMTPPassword));
        }

        bool AgentService.IAgentServiceCallback.HandleTestCredentials(string domainName, string userName, string encryptedPassword)
        {
            // Only the password is decrypted. Domain and user name are passed as received.
            return this.callbackSupport.TestCredentials(domainName, userName, Encryption.EncryptionUtility.Decrypt(encryptedPassword));
        }

        string[] AgentService.IAgentServiceCallback.HandleGetClientBackupPolicies()
        {
            return this.GetPolicies();
        }

        AgentService.AgentDevice[] AgentService.IAgentServiceCallback.HandleGetAgentDevices()
        {
            return this.GetDevices();
        }

        AgentService.DeviceActionResult AgentService.IAgentServiceCallback.HandleAddNewDevice(AgentService.AgentDevice newDevice)
        {
            // The conversion must come before GetDeviceType. A local device left unconverted would
            // map to type 0 instead of the network-disk type. The same order holds in the update,
            // delete and credential handlers.
            newDevice = AsEngineDevice(newDevice);
            return this.deviceManager.CreateDevice(GetDeviceType(newDevice), newDevice);
        }

        AgentService.DeviceActionResult AgentService.IAgentServiceCallback.HandleUpdateDevice(AgentService.AgentDevice updatedDevice)
        {
            updatedDevice = AsEngineDevice(updatedDevice);
            return this.deviceManager.UpdateDevice(GetDeviceType(updatedDevice), updatedDevice);
        }

        AgentService.DeviceActionResult AgentService.IAgentServiceCallback.HandleDeleteDevice(AgentService.AgentDevice deviceToDelete)
        {
            deviceToDelete = AsEngineDevice(deviceToDelete);
            return this.deviceManager.DeleteDevice(GetDeviceType(deviceToDelete), deviceToDelete);
        }

        AgentService.CheckCredentialResult AgentService.IAgentServiceCallback.HandleCheckDeviceCredential(AgentService.AgentDevice device)
        {
            // TestDeviceConnection writes its outcome into this object through the ref parameter.
            // It is returned whether or not the test succeeded.
            var result = new AgentService.CheckCredentialResult();
            device = AsEngineDevice(device);
            this.deviceManager.TestDeviceConnection(GetDeviceType(device), device, ref result);
            return result;
        }

        AgentService.Hypervisor[] AgentService.IAgentServiceCallback.GetHypervisors()
        {
            return this.GetHypervisors();
        }

        /// <summary>
        /// Each hypervisor edit and the virtual-object query always throw. The exception type
        /// depends only on whether virtualization is enabled.
        /// </summary>
        Guid AgentService.IAgentServiceCallback.AddHypervisor(AgentService.Hypervisor hypervisor, bool testConnection)
        {
            throw this.HypervisorsNotAvailable();
        }

        void AgentService.IAgentServiceCallback.DeleteHypervisor(Guid hypervisorId)
        {
            throw this.HypervisorsNotAvailable();
        }

        void AgentService.IAgentServiceCallback.UpdateHypervisor(AgentService.Hypervisor hypervisor)
        {
            throw this.HypervisorsNotAvailable();
        }

        AgentService.VirtualObject[] AgentService.IAgentServiceCallback.GetVirtualObjects(Guid hypervisorId, AgentService.VirtualObject parent, AgentService.VirtualObjectTypes virtualObjectTypes)
        {
            throw this.HypervisorsNotAvailable();
        }

        [Obsolete("This method is deprecated. Use GetJobs instead.", true)]
        AgentService.BackupJob[] AgentService.IAgentServiceCallback.GetBackupJobs()
        {
            throw new NotSupportedException("This method is deprecated. Use GetJobs instead.");
        }

        AgentService.Job[] AgentService.IAgentServiceCallback.GetJobs()
        {
            // Builds the complete job list on each call. Nothing is cached between calls.
            return this.GetJobs().ToArray();
        }

        AgentService.Job AgentService.IAgentServiceCallback.GetJob(long jobId)
        {
            // Searches the whole list by JobId. Scripts without a tracked policy carry JobId 0, so
            // an id of 0 matches the first of them.
            var job = this.GetJobs().FirstOrDefault(j => j.JobId == jobId);
            if (job == null)
            {
                throw new JobNotFoundException(jobId);
            }
            return job;
        }

        AgentService.RunningJob AgentService.IAgentServiceCallback.GetRunningJob(long jobId)
        {
            // Reports the engine's current job status whatever jobId is passed.
            return this.GetRunningJob();
        }

        AgentService.RestoreJob AgentService.IAgentServiceCallback.GetActiveRestoreJob()
        {
            // Returns null when no job is running or the running script is not a known restore
            // script.
            return this.GetRunningJobStatus();
        }

        /// <summary>
        /// A backup job from the management server is a backup policy: it is tracked and becomes the engine's
        /// script and schedule.
        /// </summary>
        long AgentService.IAgentServiceCallback.AddJob(AgentService.Job job)
        {
            // Only BackupPolicy jobs are accepted. Any other Job type throws NotSupportedException
            // before any policy state changes.
            var policy = AsPolicy(job);
            // InitXml runs before AddPolicy on this path. The policy is tracked first and only
            // then written to the client.
            this.policyManager.InitXml();
            this.policyManager.AddPolicy(policy);
            this.policyManager.AddPolicyToClient(policy);
            // The id is read from the policy after both calls, and the server uses it as the job's
            // id in later calls.
            return policy.BasicData.PolicyId;
        }

        void AgentService.IAgentServiceCallback.UpdateJob(AgentService.Job job)
        {
            var policy = AsPolicy(job);
            this.policyManager.UpdatePolicy(policy);
            this.policyManager.AddPolicyToClient(policy);
        }

        void AgentService.IAgentServiceCallback.DeleteJob(long jobId)
        {
            // The name is resolved before either delete. An unknown id throws JobNotFoundException
            // and leaves both the tracked policy and the client untouched. Removal from the client
            // is by name, not id.
            var name = this.callbackSupport.JobIdToName(jobId);
            if (string.IsNullOrEmpty(name))
            {
                throw new JobNotFoundException(jobId);
            }
            this.policyManager.DeletePolicy(jobId);
            this.policyManager.DeletePolicyFromClient(name);
        }

        void AgentService.IAgentServiceCallback.StartBackupJob(long backupJobId)
        {
            // The busy check comes before the id lookup, so a busy engine reports busy even for an
            // id that does not exist.
            this.ThrowIfBusy();
            var name = this.callbackSupport.JobIdToName(backupJobId);
            if (string.IsNullOrEmpty(name))
            {
                throw new JobNotFoundException(backupJobId);
            }
            this.callbackSupport.JobStart(name);
        }

        void AgentService.IAgentServiceCallback.StopJob(long backupJobId)
        {
            // The engine is told to stop whatever it is running. The stop is then reported to the
            // server with this machine's local time.
            this.callbackSupport.JobStop();
            AgentServiceClientSingleton.Instance.ReportJobStopped(DateTime.Now);
        }

        /// <summary>
        /// Starts a file-level restore and returns the engine's id of the started job, which runs the restore
        /// script "cmcrestore".
        /// </summary>
        long AgentService.IAgentServiceCallback.StartRestoreJob(AgentService.RestoreJob restoreJob)
        {
            // Only RestorePolicy jobs can be started here. Other RestoreJob types are refused
            // before the engine is touched.
            var restorePolicy = restoreJob as AgentService.RestorePolicy;
            if (restorePolicy == null)
            {
                throw new NotSupportedException(string.Format("Restore jobs of type {0} are not supported by this agent.", restoreJob.GetType().Name));
            }

            var status = this.callbackSupport.StartRestoreJob(restorePolicy);
            // On AgentBusy, ThrowIfBusy raises the busy fault if the engine still reports busy.
            // Otherwise the method goes on to read the running-job info.
            if (status == AgentService.StartJobStatus.AgentBusy)
            {
                this.ThrowIfBusy();
            }

            var scriptName = string.Empty;
            var jobId = 0;
            // The started job's id is read back from the engine's running-job info rather than
            // from StartRestoreJob.
            this.callbackSupport.GetRunningJobInfo(ref scriptName, ref jobId);
            // An id of 0 means the engine reported no running job, and this is signalled as
            // RestoreJobIdDeterminationTimeoutException.
            if (jobId == 0)
            {
                throw new RestoreJobIdDeterminationTimeoutException();
            }
            // Guards against returning the id of some other job. If "daily" is running with id 42,
            // a mismatch exception naming "cmcrestore" and "daily" is thrown instead of returning
            // 42.
            if (scriptName != "cmcrestore")
            {
                throw new RestoreJobIdMismatchException("cmcrestore", scriptName);
            }
            return jobId;
        }

        /// <summary>
        /// Maps the service's device class to the engine's media type as an int. xSP devices become
        /// SDS_NNWEB, network devices become SDS_NETWORK_DISK, and any other class becomes 0.
        /// </summary>
        private static int GetDeviceType(AgentService.AgentDevice device)
        {
            if (device is AgentService.AgentXspDevice)
            {
                return (int)SDSMediaTypes.SDS_NNWEB;
            }
            return device is AgentService.AgentNetworkDevice ? (int)SDSMediaTypes.SDS_NETWORK_DISK : 0;
        }

        /// <summary>
        /// A local device is a disk device on a folder: the engine keeps it as its network-disk device on that path.
        /// </summary>
        private static AgentService.AgentDevice AsEngineDevice(AgentService.AgentDevice device)
        {
            var local = device as AgentService.AgentLocalDevice;
            return local == null ? device : new AgentService.AgentNetworkDevice { Name = local.Name, Path = local.Path, Domain = local.Domain, UserName = local.UserName, Password = local.Password };
        }

        /// <summary>
        /// Shared by AddJob and UpdateJob. It only narrows the type and throws
        /// NotSupportedException with the job's runtime type name for anything else.
        /// </summary>
        private static AgentService.BackupPolicy AsPolicy(AgentService.Job job)
        {
            var policy = job as AgentService.BackupPolicy;
            if (policy == null)
            {
                throw new NotSupportedException(string.Format("Jobs of type {0} are not supported by this agent.", job.GetType().Name));
            }
            return policy;
        }

        /// <summary>
        /// The agent's backup jobs: the engine's backup scripts, those the management server manages carrying
        /// their policy id.
        /// </summary>
        private List<AgentService.Job> GetJobs()
        {
            var scripts = new List<string>();
            // The engine's scripts drive the list. A tracked policy whose script is missing yields
            // no job.
            this.callbackSupport.GetScriptList(ref scripts);
            var policies = this.policyManager.GetPolicyStateList();
            int runningJobId = 0;
            string runningJobName = string.Empty;
            // Read once for the whole list, so at most the script whose name matches
            // runningJobName is marked running.
            this.callbackSupport.GetRunningJobInfo(ref runningJobName, ref runningJobId);

            return scripts.Select(name =>
            {
                // Matched by name. For scripts "daily" and "weekly", with a policy for "daily" of
                // id 7 and "weekly" running as job 42, "daily" gets JobId 7 and can be started and
                // deleted. "weekly" gets JobId 0 and RunningJobId 42, can be stopped, cannot be
                // deleted, and can be converted to a policy.
                var policy = policies.FirstOrDefault(p => p.PolicyName == name);
                var isRunning = name == runningJobName;
                return (AgentService.Job)new AgentService.BackupJob
                {
                    JobId = policy != null ? policy.Id : 0,
                    Name = name,
                    JobType = AgentService.JobType.Backup,
                    ScriptFilePath = string.Format(@"\cmc\{0}.nbk", name),
                    IsRunning = isRunning,
                    RunningJobId = isRunning ? runningJobId : 0,
                    CanStart = !isRunning,
                    CanStop = isRunning,
                    CanDelete = policy != null && !isRunning,
                    CanConvertToPolicy = policy == null,
                    RunAs = new AgentService.RunAsCurrentUser(),
                    Trigger = new AgentService.NoTrigger()
                };
            }).ToList();
        }

        /// <summary>
        /// Returns rather than throws, so callers write "throw this.HypervisorsNotAvailable()" and
        /// the compiler accepts methods with return values that never return. Disabled
        /// virtualization wins over the not-supported message.
        /// </summary>
        private Exception HypervisorsNotAvailable()
        {
            if (!this.configuration.IsVirtualizationEnabled)
            {
                return new VirtualizationNotPermittedException();
            }
            return new NotSupportedException("This agent keeps no hypervisors of its own.");
        }

        #region methode defs 
        private void ThrowIfBusy()
        {
            // Asks the engine at the moment of the call. A job started right after this check is
            // not seen by it.
            if (this.callbackSupport.IsAgentBusy())
            {
                // A distinct fault type, so the server can tell "try again later" apart from an
                // AgentFault.
                throw new FaultException<AgentService.BackupClientBusyFault>(new AgentService.BackupClientBusyFault
                {
                    Message = "A job is in progress in the Backup Client. Please wait until the job has completed to retry the operation"
                });
            }
        }

        /// <summary>
        /// Builds a path by walking up the Parent chain and joining names. With ignoreParent false,
        /// a child "vm1" under root "dc" gives "dc" joined with "vm1". With ignoreParent true, the
        /// root contributes an empty string, so the same object gives "vm1". A null object gives an
        /// empty string.
        /// </summary>
        private string GetPath(AgentService.VirtualObject virtualObject, bool ignoreParent)
        {
            if (virtualObject == null)
            {
                return string.Empty;
            }

            if (virtualObject.Parent == null && !ignoreParent)
            {
                return virtualObject.Name;
            }

            if (virtualObject.Parent == null & ignoreParent)
            {
                return string.Empty;
            }

            return Path.Combine(this.GetPath(virtualObject.Parent, ignoreParent), virtualObject.Name);
        }

        private AgentService.RunningJob GetRunningJob()
        {
            NS_JOBSTATUS jobStatus = this.callbackSupport.GetJobStatus();

            return new AgentService.RunningJob
            {
                BytesFinished = jobStatus.bytes_processed + jobStatus.bytesSkipped,
                BytesProcessed = jobStatus.bytes_processed,
                BytesSelected = jobStatus.bytes_selected,
                DestinationPath = ALVONO.BackupClientService.GetString(jobStatus.device),
                ElapsedTimeInSeconds = jobStatus.elapsedTime,
                EstimatedCompletion = ALVONO.BackupClientService.LongToDateTime(jobStatus.estimatedCompletion),
                EstimatedTimeRemainingInSeconds = jobStatus.estimatedRemaining,
                CurrentFileNameBeingProcessed = ALVONO.BackupClientService.GetString(jobStatus.filename),
                CurrentFileSizeBeingProcessedInBytes = jobStatus.filesize,
                FilesFinished = jobStatus.files_processed + jobStatus.filesSkipped,
                FilesProcessed = jobStatus.files_processed,
                FilesSelected = jobStatus.files_selected,
                JobName = ALVONO.BackupClientService.GetString(jobStatus.jobName),
                JobType = (byte)jobStatus.JobType,
                State = (byte)jobStatus.state,
                RunningStatus = ALVONO.BackupClientService.GetString(jobStatus.status),
                TransferRateInBytesPerSecond =  jobStatus.transferRate

            };
        }

        private AgentService.AgentDevice[] GetDevices()
        {
            var result = new List<AgentService.AgentDevice>();
            // Uses the extended device list, unlike the destination browser, which calls
            // GetDeviceList.
            this.callbackSupport.GetDeviceListEx(ref result);
            return result.ToArray();
        }

        /// <summary>
        /// The policies are read from the management server off the callback's thread: that thread receives the
        /// channel's messages under Mono, so a server call made on it never gets its reply.
        /// </summary>
        private void RestartAgentMonitorTimer()
        {
            System.Threading.ThreadPool.QueueUserWorkItem(state => this.monitor.MonitorBackupPolicies());
        }

        private string[] GetPolicies()
        {
            var result = new List<string>();
            this.policyManager.GetClientBackupPolicies(ref result);
            return result.ToArray();
        }
 
        private void HandlePing()
        {
            // Logging is gated by the singleton's LogDiagnostics flag, so frequent pings write
            // nothing unless diagnostics are on.
            if (AgentServiceClientSingleton.Instance.LogDiagnostics)
            {
                this.logger.Information(string.Format("Ping was called from the Management Server at {0}",
                                                      DateTime.Now.ToShortTimeString()));
            }
        }

        private AgentService.RestoreJob GetRunningJobStatus()
        {
            int runningAgentJobId = 0;
            string runningJobName = string.Empty;
            this.callbackSupport.GetRunningJobInfo(ref runningJobName, ref runningAgentJobId);

            // No running script name means no active restore, and null is returned without
            // examining the id.
            if (string.IsNullOrEmpty(runningJobName))
            {
                return null;
            }

            if (runningJobName == "avdrestore")
            {
                // The id is set as JobId on this type, while the "cmcrestore" branch below sets
                // RunningJobId. Callers must read the field that matches the returned type.
                return new AgentService.VMwareVirtualMachineFileLevelRestoreJob
                {
                    JobId = runningAgentJobId,
                    Name = string.Empty,
                    IsRunning = true,
                    CanStop = true,
                    CanDelete = false
                };
            }

            if (runningJobName == "cmcrestore")
            {
                return new AgentService.FileLevelRestoreJob
                {
                    RunningJobId = runningAgentJobId,
                    Name = string.Empty,
                    IsRunning = true,
                    CanStop = true,
                    CanDelete = false
                };
            }

            // Any other running script, such as a backup, is not a restore, so null is returned.
            return null;
        }
        private AgentService.Hypervisor[] GetHypervisors()
        {
            // Reading the list needs virtualization enabled. Otherwise
            // VirtualizationNotPermittedException is thrown and the configuration is not queried.
            if (!this.configuration.IsVirtualizationEnabled)
            {
                throw new VirtualizationNotPermittedException();
            }

            var hypervisors = this.configuration.GetHyperVisors();

            // AutoMapper converts the list in one call using the mapper's configured profiles. An
            // empty list gives an empty array.
            return this.mapper
                .Map<List<ALVONO.IHypervisor>, List<AgentService.Hypervisor>>(hypervisors)
                .ToArray();
        } 
        #endregion
    }
}
