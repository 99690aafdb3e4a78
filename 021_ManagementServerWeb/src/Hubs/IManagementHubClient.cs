/*
 * Declares the methods the server can invoke on connected clients to push agent and job changes.
 * Updates, deletions and job totals arrive as DataSourceResult payloads. Agent totals by connected
 * status arrive as a list of view models.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using KendoNET.DynamicLinq;
using ManagementServer.Web.Common.Models.Agents;

namespace ManagementServer.Web.Hubs
{
    public interface IManagementHubClient
    {
        Task AgentUpdated(DataSourceResult result);
        Task AgentDeleted(DataSourceResult dataSourceResult);
        Task AgentTotalsByConnectedStatusUpdated(IEnumerable<ConnectedAgentViewModel> data);
        Task JobUpdated(DataSourceResult dataSourceResult);
        Task JobDeleted(DataSourceResult dataSourceResult);
        Task JobTotalsByTypeUpdated(DataSourceResult dataSourceResult);
        Task JobTotalsByStatusUpdated(DataSourceResult dataSourceResult);
    }
}
