/*
 * Serves job history records over OData, limited to jobs and agents the caller may access. Lists
 * and single records come from the accessibility and job services. A single job still in the
 * Started state is instead rebuilt from live progress fetched through a management service proxy.
 * The agent and log sub-resources read the job_history row directly and check agent permission
 * through the shared validator. They then either map the agent or assemble one message list from
 * the stored summary log, and deletion is handed to the job service.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Constants;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using JobLog = ManagementServer.Web.Common.Models.Jobs.JobLog;
using Agent = ManagementServer.Web.Common.Models.Agent;
using JobHistory = ManagementServer.Web.Common.Models.Jobs.JobHistory;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataRoutePrefix("JobHistories")]
    [ODataAuthorize]
    public class JobHistoriesController : BaseODataController
    {
        /// <summary>
        /// The factory creates a disposable proxy for each request that needs live data from the
        /// management service.
        /// </summary>
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;
        private readonly JobHistoryRepository jobHistoryRepository;
        private readonly JobService jobService;
        private readonly AccessibilityService accessibilityService;

        public JobHistoriesController(IMapper mapper, IUserProvider userProvider, UserService userService, ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            ManagementServiceClientProxyFactory managementServiceClientProxyFactory, JobHistoryRepository jobHistoryRepository, JobService jobService, AccessibilityService accessibilityService)
            :base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
            this.jobHistoryRepository = jobHistoryRepository;
            this.jobService = jobService;
            this.accessibilityService = accessibilityService;
        }

        [HttpGet]
        [EnableSecureQuery]
        [ODataRoute]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewBackupJobs, ManagementServer.Common.PermissionConstants.ViewJobHistory, ManagementServer.Common.PermissionConstants.ViewBackupLogs, ManagementServer.Common.PermissionConstants.EditBackupJobs)]
        [NSwag.Annotations.OpenApiOperation("GetJobHistories")]
        public IQueryable<JobHistory> Get()
        {
            // The projection to JobHistory runs inside the query over accessible jobs, so OData
            // options compose onto a set the caller is already allowed to see.
            return accessibilityService.GetAccessibleJobs()
                .ProjectTo<JobHistory>(Mapper.ConfigurationProvider);
        }

        [EnableSecureQuery]
        [ODataRoute("({key})")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewBackupJobs, ManagementServer.Common.PermissionConstants.ViewJobHistory, ManagementServer.Common.PermissionConstants.ViewBackupLogs, ManagementServer.Common.PermissionConstants.EditBackupJobs)]
        [NSwag.Annotations.OpenApiOperation("GetJobHistory")]
        public ActionResult<JobHistory> Get([FromRoute] long key)
        {
            // GetAccessible performs the lookup for this key. The stored record is used as it is
            // unless its status is Started.
            JobHistory job = jobService.GetAccessible(key);
            // A job that has started and not yet ended is running.
            if(job.Status != (int)ManagementServer.Common.JobStatus.Started)
            {
                return job;
            }

            // The agent GUID tells the management service which agent runs the job. The using
            // block disposes the proxy on every exit, including the early return.
            var agentGuid = job.Agent.AgentGuid;
            using(ManagementServiceClientProxy proxy = managementServiceClientProxyFactory.Create())
            {
                var runningJob = proxy.GetRunningJob(agentGuid, key);
                if(runningJob == null)
                {
                    // When the service reports no running job for this agent and key, the action
                    // returns null instead of the stored record.
                    return null;
                }

                // The live result is a new object with only JobId and the progress fields below
                // set, so properties such as Status and Agent from the stored record are not
                // carried over. JobType and State are cast from the service's enum types to int.
                return new JobHistory
                {
                    JobId = key,
                    BytesFinished = runningJob.BytesFinished,
                    BytesProcessed = runningJob.BytesProcessed,
                    BytesSelected = runningJob.BytesSelected,
                    DestinationPath = runningJob.DestinationPath,
                    DirectoriesFinished = runningJob.DirectoriesFinished,
                    DirectoriesProcessed = runningJob.DirectoriesProcessed,
                    DirectoriesSelected = runningJob.DirectoriesSelected,
                    ElapsedTimeInSeconds = runningJob.ElapsedTimeInSeconds,
                    EstimatedCompletion = runningJob.EstimatedCompletion,
                    EstimatedTimeRemainingInSeconds = runningJob.EstimatedTimeRemainingInSeconds,
                    CurrentFileNameBeingProcessed = runningJob.CurrentFileNameBeingProcessed,
                    CurrentFileSizeBeingProcessedInBytes = runningJob.CurrentFileSizeBeingProcessedInBytes,
                    FilesFinished = runningJob.FilesFinished,
                    FilesProcessed = runningJob.FilesProcessed,
                    FilesSelected = runningJob.FilesSelected,
                    JobName = runningJob.JobName,
                    JobType = (int)runningJob.JobType,
                    State = (int)runningJob.State,
                    RunningStatus = runningJob.RunningStatus,
                    TransferRateInBytesPerSecond = runningJob.TransferRateInBytesPerSecond
                };
            }
        }

        [ODataRoute("({key})")]
        [ProducesStatus204NoContentResponse]
        [Authorize(Roles = ManagementServer.Common.PermissionConstants.EditBackupJobs)]
        [NSwag.Annotations.OpenApiOperation("DeleteJob")]
        public IActionResult Delete([FromRoute] long key)
        {
            // This action answers 204 whenever jobService.Delete returns, and any existence or
            // access check happens inside that call.
            jobService.Delete(key);

            return NoContent();
        }

        [EnableSecureQuery]
        [ODataRoute("({key})/Agent")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.ViewBackupJobs, ManagementServer.Common.PermissionConstants.ViewJobHistory, ManagementServer.Common.PermissionConstants.ViewBackupLogs, ManagementServer.Common.PermissionConstants.EditBackupJobs)]
        [NSwag.Annotations.OpenApiOperation("GetAgentJob")]
        public Agent GetAgent([FromRoute] long key)
        {
            // Include loads the agent in the same query, so the mapping below needs no second
            // lookup.
            var job_history = Database.job_history
                .Include(x => x.agent)
                .SingleOrDefault(m => m.JobId == key);
            
            if (job_history == null)
            {
                throw new StatusCodeException(StatusCodes.Status404NotFound);
            }

            // An unknown key has already produced a 404. For a known key, the validator checks the
            // owning agent before any agent data is mapped.
            HttpEndpointPermissionsValidator.ValidateAgentPermission(job_history.AgentId);

            return Mapper.Map<agent, Agent>(job_history.agent);
        }

        [EnableSecureQuery]
        [ODataRoute("({key})/Log")]
        [Authorize(Roles = ManagementServer.Common.PermissionConstants.ViewBackupLogs)]
        [NSwag.Annotations.OpenApiOperation("GetJobLog")]
        public JobLog GetLog([FromRoute] long key)
        {
            // Both flags come from the request's query string, for example
            // ?includeExceptions=true&includeExtraInformation=false.
            var includeExceptions = Request.Query.GetQueryParameterValue<bool>("includeExceptions");
            var includeExtraInformation = Request.Query.GetQueryParameterValue<bool>("includeExtraInformation");

            var job_history = Database.job_history.SingleOrDefault(x => x.JobId == key);
            if (job_history == null)
            {
                throw new StatusCodeException(StatusCodes.Status404NotFound);
            }

            HttpEndpointPermissionsValidator.ValidateAgentPermission(job_history.AgentId);

            // Only the summary log file is read. includeExceptions goes to the repository, while
            // includeExtraInformation is applied below.
            var jobLog = jobHistoryRepository.GetAgentJob(job_history.AgentId, key,
                LogFileType.Summary, includeExceptions);
            if (jobLog == null)
            {
                throw new StatusCodeException(StatusCodes.Status404NotFound);
            }

            // Messages are grouped by kind in a fixed order: errors, warnings, information and
            // then extra information. They are not sorted by timestamp. Example: a log with two
            // errors and one warning gives entries 0 and 1 typed "Error" and entry 2 typed
            // "Warnings". A null category is skipped.
            var messages = new List<JobLogOutput>();
            if(jobLog.Errors != null)
            {
                messages.AddRange(jobLog.Errors.Select(x => new JobLogOutput
                {
                    Type = "Error",
                    Message = x.Message,
                    Timestamp = x.TimeStamp
                }));
            }

            if(jobLog.Warnings != null)
            {
                messages.AddRange(jobLog.Warnings.Select(x => new JobLogOutput
                {
                    Type = "Warnings",
                    Message = x.Message,
                    Timestamp = x.TimeStamp
                }));
            }

            if(jobLog.InfoMessages != null)
            {
                messages.AddRange(jobLog.InfoMessages.Select(x => new JobLogOutput
                {
                    Type = "Information",
                    Message = x.Message,
                    Timestamp = x.TimeStamp
                }));
            }

            // Extra information is added only when the caller asked for it and the log has that
            // list.
            if(includeExtraInformation && jobLog.ExtraInfoMessages != null)
            {
                messages.AddRange(jobLog.ExtraInfoMessages.Select(x => new JobLogOutput
                {
                    Type = "Extra Information",
                    Message = x.Message,
                    Timestamp = x.TimeStamp
                }));
            }

            // The job key also serves as JobLogId, so each job exposes a single log resource.
            var result = new JobLog
            {
                JobLogId = key,
                Messages = messages
            };

            return result;
        }
    }
}
