/*
 * Routes to a page for creating a file backup job for one agent, limited to the CanEditJobs
 * policy, and renders the Details component with the route's AgentId passed through.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ManagementServer.Web.Razor.Pages.Agents.Jobs
{
    [Authorize(Policy = "CanEditJobs")]
    [Route("/Agents/{AgentId:long}/CreateFileBackupJob")]
    public class CreateFileBackupJob : ComponentBase
    {
        [Parameter]
        public long AgentId { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Details>(0);
            builder.AddAttribute(1, "AgentId", AgentId);
            builder.CloseComponent();
        }
    }
}
