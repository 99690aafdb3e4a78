using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using AutoMapper;
using BackupClientEngineControlLib;
using ManagementServer.Agent.Service.AgentService;
using ManagementServer.Agent.Service.Client.Exceptions;
using ALVONO=ManagementServer.Agent.Service.Virtual;

namespace ManagementServer.Agent.Service.Client
{
    /// <summary>
    /// Callbacks may run at the same time on separate threads, so every handler below can overlap
    /// with others and with itself. The shared injected services are used without any locking here.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    public sealed class AgentServiceCallback : AgentService.IAgentServiceCallback
    {
        private readonly ALVONO.ILogger logger;
        private readonly ICallbackSupport callbackSupport;
        private readonly IDeviceManager deviceManager;
        private readonly IPolicyManager policyManager;
        private readonly IMonitor monitor;
        private readonly IXspDevice xspDevice;
        private readonly IPathFinder pathFinder;
        private readonly ALVONO.IConfiguration configuration;
        private readonly ALVONO.IHypervisorFactory hypervisorFactory;
        private readonly ALVONO.IVirtualMachineFactory virtualMachineFactory;
        private readonly ALVONO.ISettingsFactory settingsFactory;
        private readonly ALVONO.IJobFactory jobFactory;
        private readonly IMapper mapper;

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
        /// Unlike the empty-folder and restart handlers, activation does not check whether a job is
        /// running.
        /// </summary>
        void AgentService.IAgentServiceCallback.HandleActivateClientBackupPolicy(string userName, string clientPolicyName)
        {
            var backupPolicy = new BackupPolicy();
            var backupPolicyFilename = string.Empty;
            var agentGuid = Guid.Empty;

            try
            {
                this.policyManager.ActivatePolicy(clientPolicyName, userName, 
                    out backupPolicy, out backupPolicyFilename);
                var wrapper = AgentServiceClientSingleton.Instance.Create();
                // The agent GUID is read before the server call so that any fault raised
                // afterwards carries it. If ActivatePolicy or Create fails first, the fault
                // carries Guid.Empty.
                agentGuid = wrapper.AgentGuid;
                wrapper.ActivateBackupPolicy(agentGuid, backupPolicy, userName);
                // The local policy is purged only after the server has accepted the activation. If
                // the server call throws, the local policy file is left in place.
                this.policyManager.PurgePolicy(clientPolicyName, backupPolicyFilename);
                this.monitor.MonitorBackupPolicies();
            }
            catch (FaultException<AgentService.ServiceFault> ex)
            {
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
                // This catch also receives failures from ActivatePolicy, PurgePolicy and
                // MonitorBackupPolicies, not just from reading the policy. The full exception
                // text, including the stack, is sent back to the server.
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

        AgentService.CallbackActionResult AgentService.IAgentServiceCallback.HandleEmptyAgentXspDeviceTemporaryFolder(AgentService.AgentXspDevice agentXspDevice)
        {
            // The busy check sits outside the try. Its BackupClientBusyFault therefore reaches the
            // server unwrapped instead of becoming an AgentFault.
            this.ThrowIfBusy();

            try
            {
                return this.xspDevice.EmptyTemporaryFolderXsp();
            }
            catch (Exception ex)
            {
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
        /// Marking the method obsolete with error set to true makes any direct call fail to
        /// compile. The interface still requires the member, and a call that arrives through the
        /// callback channel gets NotSupportedException.
        /// </summary>
        [Obsolete("This method is deprecated.  Use GetBackupJobs instead.", true)]
        string[] AgentService.IAgentServiceCallback.HandleGetBackupJobs()
        {
            throw new NotSupportedException("This method is deprecated.  Use GetBackupJobs instead.");
        }

        /// <summary>
        /// Incoming messages are accepted and ignored.
        /// </summary>
        void AgentService.IAgentServiceCallback.HandleMessage(string message)
        {
        }

        bool AgentService.IAgentServiceCallback.HandleRestartBackupService()
        {
            // The restart is refused while a job is in progress, so a running job is never cut off
            // by this request.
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
        /// The licence update does not check whether the agent is busy.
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
                // Only the exception message goes back to the server here, while the full
                // exception goes to the log.
                throw new FaultException<AgentService.AgentFault>(new AgentService.AgentFault
                {
                    AgentGuid = this.callbackSupport.AgentGuid,
                    Message = string.Format("An error occurred while attempting to update the backup client license.\n{0}", ex.Message)
                });
            }
            // Application information is read outside the try. A failure here is neither logged
            // nor turned into an AgentFault.
            return this.callbackSupport.GetApplicationInformation();
        }
        #region methode defs 
        private void ThrowIfBusy()
        {
            if (this.callbackSupport.IsAgentBusy())
            {
                // This fault carries no agent GUID, only the message.
                throw new FaultException<AgentService.BackupClientBusyFault>(new AgentService.BackupClientBusyFault
                {
                    Message = "A job is in progress in the Backup Client. Please wait until the job has completed to retry the operation"
                });
            }
        }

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

            // Builds the path by recursing up to the root and joining names with Path.Combine.
            // Example: a root "dc", a child "host" and a leaf "vm" give dc\host\vm when
            // ignoreParent is false. They give host\vm when it is true, because the root
            // contributes an empty segment. A null object gives an empty string.
            return Path.Combine(this.GetPath(virtualObject.Parent, ignoreParent), virtualObject.Name);
        }

        private AgentService.RunningJob GetRunningJob()
        {
            NS_JOBSTATUS jobStatus = this.callbackSupport.GetJobStatus();

            // The "Finished" counts add skipped items to processed ones, while the "Processed"
            // counts do not. Example: 800 bytes processed and 200 skipped give BytesFinished 1000
            // and BytesProcessed 800.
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
            // The out parameter replaces the list created above. That list only satisfies definite
            // assignment.
            this.callbackSupport.GetDeviceListEx(out result);
            return result.ToArray();
        }

        private void RestartAgentMonitorTimer()
        {
            this.monitor.MonitorBackupPolicies();
        }

        private string[] GetPolicies()
        {
            var result = new List<string>();
            // The out parameter replaces the initial list, as in GetDevices.
            this.policyManager.GetClientBackupPolicies(out result);
            return result.ToArray();
        }
 
        private void HandlePing()
        {
            // Pings are logged only when diagnostics logging is switched on, which keeps routine
            // pings out of the log.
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
            this.callbackSupport.GetRunningJobInfo(out runningJobName, out runningAgentJobId);

            // No running job, or a job name that matches neither restore name below, yields null.
            if (string.IsNullOrEmpty(runningJobName))
            {
                return null;
            }

            if (runningJobName == "avdrestore")
            {
                // The two restore kinds expose the id under different properties: JobId here and
                // RunningJobId below. Both report a job that can be stopped but not deleted.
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

            return null;
        }
        private AgentService.Hypervisor[] GetHypervisors()
        {
            // The check runs before the configuration is read, so no hypervisor data is returned
            // when virtualisation is off.
            if (!this.configuration.IsVirtualizationEnabled)
            {
                throw new VirtualizationNotPermittedException();
            }

            var hypervisors = this.configuration.GetHyperVisors();

            // Mapping depends on an AutoMapper map from List of IHypervisor to List of Hypervisor
            // being registered in the injected mapper.
            return this.mapper
                .Map<List<ALVONO.IHypervisor>, List<AgentService.Hypervisor>>(hypervisors)
                .ToArray();
        } 
        #endregion
    }
}
