/*
 * Starts a job on demand by looking up the policy with the given key, finding its single agent,
 * checking the caller's permission for that agent and asking the management service to run the job
 * by agent GUID and policy name. It returns 404 when the policy does not exist or has no agent
 * link, and 200 once the start call returns.
 */
using Ardalis.ApiEndpoints;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Linq;
using System.Data.Entity;

namespace ManagementServer.Web.JobEndpoints
{
    public class StartEndpoint : BaseEndpoint.WithRequest<long>.WithoutResponse
    {
        private readonly ManagementServerDatabase context;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;

        public StartEndpoint(
            ManagementServerDatabase context,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            ManagementServiceClientProxyFactory managementServiceClientProxyFactory)
        {
            this.context = context;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
        }

        [HttpPost("api/Jobs({key})/Start")]
        [OpenApiOperation("StartJob")]
        [AuthorizeAnyRole(new[] { "StartBackupJobs", "AccessAllGroups" })]
        [OpenApiTags("Jobs")]
        [ProducesStatus200OKResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404JobNotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]

        public override ActionResult Handle([FromRoute] long key)
        {
            // Agent policies and their agents are eager-loaded so the agent can be read below
            // without further queries.
            var policy = context.policies
                .Include(x => x.agent_policies)
                .Include(x => x.agent_policies.Select(y => y.agent))
                .SingleOrDefault(x => x.PolicyId == key);

            if (policy == null)
            {
                return NotFound();
            }

            // SingleOrDefault yields null for a policy with no agent link and throws if the policy
            // is linked to more than one agent.
            var agentPolicy = policy.agent_policies.SingleOrDefault();

            if (agentPolicy == null)
            {
                return NotFound();
            }

            var agent = agentPolicy.agent;
            // The permission check runs before the service proxy is created, so the job is started
            // only after the check returns.
            httpEndpointPermissionsValidator.ValidateAgentPermission(agent.AgentId);

            // The using declaration disposes the proxy when the method exits, including when
            // StartJob throws.
            using var managementServiceClientProxy = managementServiceClientProxyFactory.Create();
            managementServiceClientProxy.StartJob(agent.AgentGuid, policy.PolicyName);

            return Ok();
        }

    }
}
