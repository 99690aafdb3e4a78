/*
 * Lets shared code read or set an agent id on any model that implements it.
 */
namespace ManagementServer.Web.Common.Models.Jobs
{
    public interface IAgentIdAccessor
    {
        long AgentId { get; set; }
    }
}
