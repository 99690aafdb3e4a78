/*
 * Action filter that checks, before the action runs, that the agent named by a route value exists
 * and that the current caller has permission for it. The route key is fixed for each use of the
 * attribute, and the repository and validator are resolved from the request's services on every
 * call.
 */
using System;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;

namespace ManagementServer.Web.Filters
{
    public class AgentIdValidatorAttribute : ActionFilterAttribute
    {
        private readonly string agentIdKey;

        public AgentIdValidatorAttribute(string agentIdKey)
        {
            this.agentIdKey = agentIdKey;
        }

        public override void OnActionExecuting(ActionExecutingContext context)
        {
            var agentRepository = context.HttpContext.RequestServices.GetService<IAgentRepository>();
            var httpEndpointPermissionsValidator = context.HttpContext.RequestServices.GetService<HttpEndpointPermissionsValidator>();

            // A missing route value converts to 0, and a non-numeric one throws FormatException
            // before any lookup.
            var agentId = Convert.ToInt64(context.RouteData.Values[agentIdKey]);

            // Existence is checked first, so an unknown id raises AgentIdNotFoundException instead
            // of a permission failure.
            if (!agentRepository.AgentExists(agentId))
            {
                throw new AgentIdNotFoundException(agentId);
            }

            httpEndpointPermissionsValidator.ValidateAgentPermission(agentId);

            base.OnActionExecuting(context);
        }
    }
}
