using ManagementServer.Web.Common.Extensions;
using Microsoft.AspNetCore.Http;
using System;

namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Supplies the agent ID that the current request is scoped to.
    /// </summary>
    public class AgentIdAccessor : IAgentIdAccessor
    {
        /// <summary>
        /// With no context accessor, AgentId stays 0 until it is assigned.
        /// </summary>
        public AgentIdAccessor(IHttpContextAccessor contextAccessor = null)
        {
            if (contextAccessor != null)
            {
                // Obtain the agent ID from the route values of the request.
                AgentId = Convert.ToInt64(contextAccessor.HttpContext.GetRouteValue("agentId", (object)0));
            }
        }

        public long AgentId { get; set; }
    }
}
