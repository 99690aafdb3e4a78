using System;
using System.Collections.Generic;
using System.Linq;
using ManagementServer.Agent.Service.AgentService;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.IO;
using ManagementServer.Common;


namespace ManagementServer.Agent.Service
{
    /// <summary>
    /// Multiple lets the server's callbacks run at the same time on different threads, so any of
    /// these handlers can overlap another, including a start and a stop of the same job.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AgentServiceCallback : IAgentServiceCallback
    {
        #region IAgentServiceCallback Members
        /// <summary>
        /// MS Client Service --> MS Agent Service.
        /// 
        /// Handles message about validated login attempt.
        /// 
        /// </summary>
        /// <param name="message">validated=true|false</param>
        void IAgentServiceCallback.HandleMessage(string message) 
        {      
            //NOT USED.
        }

        /// <summary>
        /// MS Client Service --> MS Agent Service.
        /// 
        /// GET subfolders for selected given path.
        /// 
        /// </summary>
        /// <param name="path">Path to test</param>
        BackupSourceObject[] IAgentServiceCallback.HandleGetBackupSourceObjects(string path) 
        {
            List<BackupSourceObject> items = new List<BackupSourceObject>();

            // "*.*" returns entries of every type under the path, not only files with an
            // extension.
            PathFinder.FindSubPaths(path, "*.*", ref items);           

            return items.ToArray();
        }

        /// <summary>
        /// MS Client Service --> MS Agent Service.
        /// 
        /// GET list of current backup jobs that are active
        /// 
        /// </summary>
        string[] IAgentServiceCallback.HandleGetBackupJobs() 
        {
            List<string> jobNames = new List<string>();
            CallbackSupport.GetScriptList(ref jobNames);
            return jobNames.ToArray();
        }

        /// <summary>
        /// MS Client --> MS Agent Service.
        /// 
        /// Start job
        /// 
        /// </summary>
        void IAgentServiceCallback.HandleStartBackupJob(string jobName) {
            // Policies are re-read before the start, so the job runs against the current policy
            // set rather than a cached one.
            Monitor.MonitorBackupPolicies();
            CallbackSupport.JobStart(jobName);
        }

        /// <summary>
        /// MS Client Service --> MS Agent Service.
        /// 
        /// STOP the running job
        /// 
        /// </summary>
        /// <param name="jobID">jobId</param>
        void IAgentServiceCallback.HandleStopJob(long jobID)
        {
            // A stop is acted on only when the id matches the job this agent is currently running.
            // Any other id is ignored without a reply or a report, so a stale stop cannot end a
            // newer job.
            if (jobID == AgentServiceClientFactory._activeMapId)
            {
                CallbackSupport.JobStop();
                // The stop is reported to the server only after the local job has been told to
                // stop.
                AgentServiceClientFactory.ReportjobStopped(DateTime.Now);
            }
        }

        /// <summary>
        /// MS Client --> MS Agent Service.
        /// GET root patch or all file system on the given path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        BackupDestinationObject[] IAgentServiceCallback.HandleGetBackupDestinationObjects(string path) 
        {
            List<BackupDestinationObject> items = new List<BackupDestinationObject>();

            // A null or empty path means the server asks for the top level, which returns the
            // device list instead of a folder listing.
            if (string.IsNullOrEmpty(path))
            {
                CallbackSupport.GetDeviceList(ref items);    
            }
            else
            {
                List<BackupSourceObject> temp = new List<BackupSourceObject>();
                // Only folders and .nbd backup files are listed as destinations.
                PathFinder.FindSubPaths(path, "*.nbd", ref temp);

                foreach (BackupSourceObject item in temp)
                {
                    BackupDestinationObject destinationObject = new BackupDestinationObject();
                    destinationObject.Path = item.Path;

                    if (item.Type == BackupSourceObjectType.Folder)
                    {
                        destinationObject.Name = item.Name;
                        destinationObject.HasChildren = true;
                    }
                    else
                    {
                        // Files are shown without their extension, for example "Daily.nbd" is
                        // shown as "Daily". Folders keep their full name and are marked as having
                        // children so they can be expanded.
                        destinationObject.Name = Path.GetFileNameWithoutExtension(item.Name);
                        destinationObject.HasChildren = false;
                    }

                    items.Add(destinationObject);
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// MS Client --> MS Agent Service.
        /// Gets backup media list for restore jon
        /// </summary>
        /// <param name="restoreMedia">RestoreMedia type that identifies the media</param>
        RestoreMedia[] IAgentServiceCallback.HandleGetRestoreMediaList(RestoreMedia restoreMedia) 
        {
            List<RestoreMedia> restoreMediaList = new List<RestoreMedia>();

            CallbackSupport.GetRestoreMediaList(ref restoreMediaList, restoreMedia);     

            return restoreMediaList.ToArray();
        }

        /// <summary>
        /// MS Client --> MS Agent Service.
        /// GET file system for restore.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        BackupSourceObject[] IAgentServiceCallback.HandleGetRestoreObjects(RestoreMedia media, string sessionName, string path, string secretKey) 
        {
            List<BackupSourceObject> files = new List<BackupSourceObject>();

            // The key arrives encrypted and is decrypted only here, right before it is used to
            // read the restore media.
            string decryptKey = EncryptionUtility.Decrypt(secretKey, null);

            CallbackSupport.GetRestoreObjects(ref files, media, sessionName, path, decryptKey);

            return files.ToArray();
        }

        /// <summary>
        /// MS Client --> MS Agent Service.
        /// START restore job.
        /// </summary>
        /// <param name="restorePolicy">Restore policy object</param>
        StartJobStatus IAgentServiceCallback.HandleStartRestoreJob(RestorePolicy restorePolicy) 
        {
            // The status starts as Success and is overwritten only if starting the restore reports
            // a problem.
            StartJobStatus status = StartJobStatus.Success;
            CallbackSupport.StartRestoreJob(ref status, restorePolicy);
            return status;
        }

        /// <summary>
        /// MS Client --> MS Agent Service.
        /// 
        /// Notify Management Service agent service that backup policy has changed
        /// 
        /// </summary>
        void IAgentServiceCallback.HandleBackupPoliciesChanged() 
        {
            Monitor.MonitorBackupPolicies();
        }

        /// <summary>
        /// MS Client Service --> MS Agent Service.
        /// 
        /// Handle the test of the SMTP configuration for the agent
        /// 
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        bool IAgentServiceCallback.HandleTestEmailSettings(BasePolicySettings settings) 
        {
            // The SMTP password is sent encrypted and decrypted only for the duration of the test.
            string plainSMTPPassword = EncryptionUtility.Decrypt(settings.EmailSMTPPassword, null);
            return CallbackSupport.TestEmailSettings(settings, plainSMTPPassword);
        }

        /// <summary>
        /// MS Client Service --> MS Agent Service.
        /// 
        /// Handle the test of the agent client credentials
        /// 
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        bool IAgentServiceCallback.HandleTestCredentials(string domainName, string userName, string encryptedPassword) 
        {
            // The password is decrypted here, so the plain value never crosses the wire.
            string plainPassword = EncryptionUtility.Decrypt(encryptedPassword, null);
            return CallbackSupport.TestCredentials(domainName, userName, plainPassword);
        }

        /// <summary>
        /// MS Client Service --> MS Agent Service.
        /// 
        /// Used to help the MS Client Service verify that it can still talk to the agent service.  The MS Client Service
        /// will send this message if the callback mechanism was lost.
        /// </summary>
        void IAgentServiceCallback.Ping() 
        {
            // Returning normally is what tells the server the channel works. The log entry is
            // written only when diagnostics are enabled.
            if (AgentServiceClientFactory._logDiagnostics)
            {
                Logger.Write(string.Format("Ping was called from the Management Server at {0}",
                                            DateTime.Now.ToShortTimeString()));
            }
        }

        /// <summary>
        /// MS Client Service --> MS Agent Service.
        /// 
        /// Get the backup policies for the client
        /// 
        /// </summary>
        /// <returns>A list of backup policy names</returns>
        string[] IAgentServiceCallback.HandleGetClientBackupPolicies()
        {
            List<string> policyNames = new List<string>();
            PolicyManager.GetClientBackupPolicies(ref policyNames);
            return policyNames.ToArray();
        }

        /// <summary>
        /// MS Client Service --> MS Agent Service.
        /// 
        /// Activate a backup policy on the client.
        /// 
        /// </summary>
        /// <param name="clientPolicyName"></param>
        void IAgentServiceCallback.HandleActivateClientBackupPolicy(string userName, string clientPolicyName) 
        {
            BackupPolicy policy = new BackupPolicy();
            string policyPath = "";

            Guid agentGuid = Guid.Empty;
            try
            {
                PolicyManager.ActivatePolicy(clientPolicyName, userName, ref policy, ref policyPath);

                //Update policy data to the server.
                AgentServiceClient _agentServiceClient = AgentServiceClientFactory.Create();
                // The guid is read only after policy activation and client creation succeed. If
                // either throws first, the fault below carries Guid.Empty.
                agentGuid = AgentServiceClientFactory._agentGuid;
                _agentServiceClient.ActivateBackupPolicy(agentGuid, policy, userName);

                // The local policy is purged only after the server has accepted it, so a failed
                // server call leaves the client copy in place to retry.
                PolicyManager.PurgePolicy(clientPolicyName, policyPath);

                // Policy monitoring is refreshed last so that it sees the purged policy set.
                Monitor.MonitorBackupPolicies();
            }
            catch (FaultException<ServiceFault> ex)
            {
                throw new FaultException<AgentFault>(new AgentFault { AgentGuid = agentGuid, 
                                                                        Message = string.Format("An error occurred while activating backup policy \"{0}\" on the server: "
                                                                                    + "\n{1}", clientPolicyName, ex.Message) });                
            }
            catch (FaultException<ValidationFault> ex)
            {
                // Only the first validation detail is passed on to the caller.
                throw new FaultException<AgentFault>(new AgentFault { AgentGuid = agentGuid, 
                                                                        Message = string.Format("A validation error occurred while activating backup policy \"{0}\" on the server: " +
                                                                                  "\n{1}", clientPolicyName, ex.Detail.Details[0].Message) });        
            }
            catch (Exception ex)
            {
                // Unexpected errors are logged in full here as well, because the fault text sent
                // back may be shown without the stack trace.
                Logger.Write(string.Format("Error getting policy item data from client: {0}", ex.ToString()));

                throw new FaultException<AgentFault>(new AgentFault { AgentGuid = agentGuid, 
                                                        Message = string.Format("An error occurred while getting backup policy \"{0}\" on the client: " +
                                                        "\n{1}", clientPolicyName, ex.ToString()) });      
            }
        }
        #endregion
    }
}
