/*
 * Deletes and updates backup jobs, where a job is a row of the policies table linked to one agent.
 * Both actions load the policy with its agent link and answer 404 when the policy or the link is
 * missing. They then check the caller's permission for that agent and hand the change to the
 * management service through a client proxy created for the request. Neither action writes to the
 * database itself. The change is sent to the service, keyed by agent id and job id.
 */
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataRoutePrefix("Jobs")]
    [ODataAuthorize]
    public class JobsController : BaseODataController
    {
        /// <summary>
        /// Each action uses this factory to create its own service client and disposes that proxy
        /// when the method ends.
        /// </summary>
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;

        public JobsController(
            IMapper mapper,
            IUserProvider userProvider,
            UserService userService,
            ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            ManagementServiceClientProxyFactory managementServiceClientProxyFactory)
            : base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
        }

        /// <summary>
        /// Delete an agent back up job by its id
        /// </summary>
        /// <param name="key">The id of the agent back up job</param>
        /// <returns></returns>
        [HttpDelete]
        [ODataRoute("({key})")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditBackupJobs, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        [ProducesJsonAndProblemJson]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404JobNotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        [OpenApiOperation("DeleteAgentJob")]
        public IActionResult Delete([FromRoute] long key)
        {
            // Both includes load the agent links and their agents in one query, because the agent
            // id is read below. SingleOrDefault on the key yields null for an unknown id.
            var policy = Database.policies
                .Include(x => x.agent_policies)
                .Include(x => x.agent_policies.Select(y => y.agent))
                .SingleOrDefault(x => x.PolicyId == key);

            if (policy is null)
            {
                return NotFound();
            }

            // At most one agent per job is expected. No link gives 404, and more than one link
            // makes SingleOrDefault throw rather than pick one.
            var agentPolicy = policy.agent_policies.SingleOrDefault();

            if (agentPolicy is null)
            {
                return NotFound();
            }

            var agentId = agentPolicy.agent.AgentId;

            // Runs the agent-level permission check before any service call is made.
            HttpEndpointPermissionsValidator.ValidateAgentPermission(agentId);

            using var managementServiceClient = managementServiceClientProxyFactory.Create();

            // The service receives both the agent id and the job id. On success the action returns
            // 204 with no body.
            managementServiceClient.DeleteJob(agentId, key);

            return NoContent();
        }

        /// <summary>
        /// Update job
        /// </summary>
        /// <param name="jobId">Id of the job</param>
        /// <param name="updatedJob">New job data</param>
        /// <returns></returns>
        [HttpPut]
        [ODataRoute("({jobId})")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditBackupJobs, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        [ConsumesJson]
        [ProducesJsonAndProblemJson]
        [RequiresValidModelState]
        [OpenApiRequestExample(typeof(Job), typeof(UpdateJobRequestExamples))]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404JobNotFoundResponse]
        [ProducesStatus415UnsupportedMediaTypeResponse]
        [ProducesStatus500InternalServerErrorResponse]
        [OpenApiOperation("UpdateJob")]
        public IActionResult Put(
            [FromRoute] long jobId,
            [FromBody] Job updatedJob)
        {
            // Malformed bodies are rejected with a validation problem before any database query
            // runs.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            var policy = Database.policies
                .Include(x => x.agent_policies)
                .Include(x => x.agent_policies.Select(y => y.agent))
                .SingleOrDefault(x => x.PolicyId == jobId);

            if (policy is null)
            {
                return NotFound();
            }

            // The route id and the body id must agree. For example, a PUT to Jobs(5) carrying
            // JobId 7 gets 400 with the error attached to JobId, even though job 5 exists.
            if (jobId != updatedJob.JobId)
            {
                ModelState.AddModelError(nameof(updatedJob.JobId), $"The '{nameof(jobId)}' from the URL must match the '{nameof(updatedJob.JobId)}' in the request's body.");
                return ValidationProblem(ModelState);
            }

            // The job name cannot be changed through this endpoint. The comparison is ordinal and
            // case-sensitive, so changing "Daily" to "daily" is also rejected with 400.
            if (policy.PolicyName != updatedJob.JobName)
            {
                ModelState.AddModelError(nameof(updatedJob.JobName), string.Format(Common.Resources.SharedResources.IsReadOnlyOnceSetAndCannotBeChanged, nameof(updatedJob.JobName)));
                return ValidationProblem(ModelState);
            }

            // This check runs after the body checks, so a job with no agent link reports 404 only
            // once the body has passed.
            var agentPolicy = policy.agent_policies.SingleOrDefault();

            if (agentPolicy is null)
            {
                return NotFound();
            }

            var agentId = agentPolicy.agent.AgentId;

            HttpEndpointPermissionsValidator.ValidateAgentPermission(agentId);

            // The request model is converted to the service's policy type through the AutoMapper
            // configuration before it is sent.
            var backupPolicy = Mapper.Map<Job, Service.BLL.BackupPolicy2>(updatedJob);

            using var managementServiceClient = managementServiceClientProxyFactory.Create();

            // The agent id comes from the stored job link, not from the request.
            managementServiceClient.UpdateJob(agentId, backupPolicy);

            return NoContent();
        }

    }
}
