/*
 * Per-connection record of a management hub client: its connection id and user, plus the newest
 * Kendo data source request it sent for each of four data sets.
 */
using System.Security.Principal;
using KendoNET.DynamicLinq;

namespace ManagementServer.Web.Hubs
{
    public class ManagementHubClient
    {
        public ManagementHubClient(string connectionId, IPrincipal user)
        {
            ConnectionId = connectionId;
            User = user;
        }

        public string ConnectionId { get; }

        public IPrincipal User { get; }

        /// <summary>
        /// ManagementHub overwrites each of these request properties on the matching call, so each
        /// holds that connection's latest request and stays null until the first such call.
        /// </summary>
        public DataSourceRequest AgentsDataSourceRequest { get; set; }

        public DataSourceRequest JobsDataSourceRequest { get; set; }

        public DataSourceRequest JobTotalsByTypeDataSourceRequest { get; set; }

        public DataSourceRequest JobTotalsByStatusDataSourceRequest { get; set; }
    }
}
