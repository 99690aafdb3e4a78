/*
 * WCF service that receives a job log streamed by an agent, stores it through JobHistoryRepository
 * and then notifies that agent's registered client. With PerCall instancing, each request creates
 * a new instance, so the constructor reads the timeout setting on every call. All work runs inside
 * the exception shielding policy, and the license check comes before any database access.
 */
using System;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Repository;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System.ServiceModel;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Jobs.Log;

namespace ManagementServer.Service.Library
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AgentStreamService : AgentServiceBase, IAgentStreamService
    {
        private readonly int? databaseCommandTimeoutInSeconds;

        public AgentStreamService(
            ExceptionManager exceptionManager,
            IMapper mapper,
            LogReader logReader
            ) : base(exceptionManager, mapper, logReader)
        {
            this.databaseCommandTimeoutInSeconds = this.GetDatabaseCommandTimeoutInSeconds();
        }

        public void UpdateJob(JobMessage job)
        {
            this.ExceptionManager.Process(() =>
                {
                    // A null license lets processing continue; only a license that is present and
                    // disabled stops the call here, before the database is opened.
                    var license = ManagementServerLicenseActivation.GetValidatedLicense(false);

                    if ((object)license != null && !license.Enabled)
                    {
                        throw new Exception("The license is disabled.");
                    }

                    using (var database = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                    {
                        ApplicationSettingsRepository applicationSettingsRepository = new ApplicationSettingsRepository(database, this.MappingEngine);
                        // Both repositories share the same database instance, which is disposed
                        // when the using block ends, after the client has been notified.
                        JobHistoryRepository repository = new JobHistoryRepository(database, applicationSettingsRepository, LogReader);

                        repository.UpdateJobLog(
                            job.AgentGuid, job.JobId, job.LogFileLengthInBytes, job.LogFileType, job.LogFileContents
                        );

                        // The notification is sent only when the agent is registered, and it
                        // carries just the method name and job id.
                        RegisteredClient client = AgentService.GetRegisteredClient(job.AgentGuid);
                        if (client != null)
                        {
                            client.InvokeMethodOnAgentHubProxy("UpdateJob", job.JobId);
                        }
                    }
                }, ExceptionShieldingPolicyName);
        }
    }
}
