/*
 * Serves a GET for a single agent by key. It loads the agent row together with its group, notes
 * and job history, and refuses the request if the caller's user service reports that the agent's
 * group is not accessible. Otherwise it maps the row to the API Agent model, passing the OData
 * query options into the mapping. The database, mapper and user service are injected through the
 * constructor and then read only inside Handle.
 */
using System.Data.Entity;
using System.Linq;

using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.ApiEndpoints.Agents.Details.Examples;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;

using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using Agent = ManagementServer.Web.Common.Models.Agent;

namespace ManagementServer.Web.ApiEndpoints.Agents.Details
{
    [ControllerName("Agents")]
    public class GetAgentDetailsEndpoint : ODataEndpointBaseSync.WithRequest<long, ODataQueryOptions<Agent>>.WithResponse<Agent>
    {
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly UserService userService;
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;

        public GetAgentDetailsEndpoint(ManagementServerDatabase database,
            IMapper mapper,
            UserService userService,
            ManagementServiceClientProxyFactory managementServiceClientProxyFactory)
        {
            this.database = database;
            this.mapper = mapper;
            this.userService = userService;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
        }

        /// <summary>
        /// The caller needs any one of the three listed roles. The route key is bound from the
        /// OData URI segment, as in Agents(5).
        /// </summary>
        [HttpGet]
        [ODataRoute("Agents({key})")]
        [ActionName("Get")]
        [AuthorizeAnyRole(new[] { "ViewAgentsAndGroups", "EditAgents", "AccessAllGroups" })]
        [EnableSecureQuery]
        [OpenApiOperation("GetAgentDetails")]
        [OpenApiTags("Agents")]
        [OpenApiResponseExample(200, typeof(GetAgentDetailsEndpointResponseExample))]
        [ProducesStatus200OKResponse(typeof(Agent))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse(new string[] { })]
        [ProducesStatus500InternalServerErrorResponse]
        public override Agent Handle([FromODataUri] long key, ODataQueryOptions<Agent> queryOptions)
        {
            // The three Include calls load the navigation data in the same query, so the mapper
            // gets it without further lookups. SingleOrDefault throws if more than one row has the
            // key. No row gives null, which becomes an AgentIdNotFoundException.
            var agent = database.agents.Include(x => x.group).Include(x => x.agent_notes).Include(x => x.job_history).SingleOrDefault(x => x.AgentId == key) ?? throw new AgentIdNotFoundException(key);

            // The access check needs the loaded GroupId, so it comes after the lookup. An unknown
            // key therefore fails as not-found rather than 403.
            if (!userService.IsGroupAccessible(agent.GroupId))
            {
                throw new StatusCodeException(403);
            }

            // Passing the query options lets the mapping take the request's OData options into
            // account.
            var agentDto = mapper.Map<Agent>(agent, opts => opts.WithODataQueryOptions(queryOptions));

            return agentDto;
        }
    }
}
