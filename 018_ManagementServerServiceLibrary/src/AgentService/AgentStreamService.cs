/*
 * Receives job log updates from agents over WCF, with a new service instance for each call. The
 * constructor reads the database command timeout from configuration. UpdateJob checks the license,
 * then writes the log data through the job history repository on a database context that uses that
 * timeout. After that it notifies the agent's registered client, if there is one. All of this runs
 * inside the base class's exception shielding policy.
 */
using System;
using System.ServiceModel;

using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Jobs.Log;
using ManagementServer.Service.BLL.Repository;

using AutoMapper;
using LicenseServer.Client;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Service contract and implementation for methods that stream data through agent.  
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AgentStreamService : AgentServiceBase, IAgentStreamService
    {
        /// <summary>
        /// With PerCall instancing this is read from configuration again for every call. It is null
        /// when the setting is absent.
        /// </summary>
        private readonly int? databaseCommandTimeoutInSeconds;

        /// <summary>
        /// Initializes a new instance of the <see cref="AgentStreamService" /> class.
        /// </summary>
        public AgentStreamService(ExceptionManager exceptionManager, IMapper mapper, LogReader logReader)
            : base(exceptionManager, mapper, logReader)
        {
            this.databaseCommandTimeoutInSeconds = GetDatabaseCommandTimeoutInSeconds();
        }

        /// <summary>
        /// This method is called by the Agent during periodic checkins and is used to send log updates while a job is running.
        /// </summary>
        public void UpdateJob(JobMessage job)
        {
            ExceptionManager.Process(
                () =>
                {
                    // A null license passes this check. Only a license that exists and is disabled
                    // stops the update, and the exception it throws then goes through the
                    // shielding policy.
                    ManagementServerLicenseActivation licensedFeatures = ManagementServerLicenseActivation.GetValidatedLicense(false);
                    if (licensedFeatures != null && !licensedFeatures.Enabled)
                    {
                        throw new Exception("The license is disabled.");
                    }

                    // The context is disposed when the using block ends, after the log is written
                    // and the notification has been started.
                    using (ManagementServerDatabase database = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                    {
                        ApplicationSettingsRepository appSettingsRepository = new ApplicationSettingsRepository(database, MappingEngine, null);
                        JobHistoryRepository jobHistoryRepository = new JobHistoryRepository(database, appSettingsRepository, LogReader);

                        // The message's log file type is cast by numeric value to
                        // ManagementServer.Common.LogFileType.
                        jobHistoryRepository.UpdateJobLog(job.AgentGuid, job.JobId, job.LogFileLengthInBytes, (ManagementServer.Common.LogFileType)job.LogFileType, job.LogFileContents);

                        RegisteredClient registeredClient = AgentService.GetRegisteredClient(job.AgentGuid);
                        // The log is stored even when the agent has no registered client; only the
                        // hub notification is skipped.
                        if (registeredClient != null)
                        {
                            // The returned task is not awaited, so UpdateJob can return before the
                            // hub call finishes.
                            registeredClient.InvokeMethodOnAgentHubProxyAsync("UpdateJob", job.JobId);
                        }
                    }
                },
                AgentServiceBase.ExceptionShieldingPolicyName
            );
        }
    }
}
