/*
 * Fills an agent's related collections after mapping, but only those the OData query selects.
 * Devices come from the agent device repository and jobs from the management service through a
 * proxy, and each is mapped to web models with the injected mapper.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.Extensions;
using System.Linq;
using ManagementServer.Common;
using System.Collections.Generic;
using AgentDevice = ManagementServer.Service.BLL.AgentDevice;
using Device = ManagementServer.Web.Common.Models.Device;

namespace ManagementServer.Web.Mapping.Actions
{
    public class AgentAfterMapAction : IMappingAction<agent, Agent>
    {
        private readonly IAgentDeviceRepository agentDeviceRepository;
        private readonly IMapper mapper;
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;

        public AgentAfterMapAction(
            IAgentDeviceRepository agentDeviceRepository, 
            IMapper mapper, 
            ManagementServiceClientProxyFactory managementServiceClientProxyFactory)
        {
            this.agentDeviceRepository = agentDeviceRepository;
            this.mapper = mapper;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
        }

        public void Process(agent source, Agent destination, ResolutionContext context)
        {
            // The proxy is opened before any check, so it is created and then disposed at the end
            // of the using block even when nothing is loaded.
            using (var proxy = this.managementServiceClientProxyFactory.Create())
            {
                var odataQueryOptions = context.GetODataQueryOptions();
                // Mapped outside an OData query (no options): nothing is selected beyond the
                // record itself.
                if (odataQueryOptions == null)
                {
                    return;
                }

                var selectedProperties = odataQueryOptions.GetSelectedProperties();

                // A selection keyed by Device or any subtype triggers a repository lookup by the
                // already mapped AgentId.
                if (selectedProperties.Any(x => typeof(Device).IsAssignableFrom(x.Key)))
                {
                    var agentDevices = this.agentDeviceRepository.GetAgentDevices(destination.AgentId);
                    // The lookup result replaces any Devices the mapping produced.
                    destination.Devices = this.mapper.Map<ICollection<AgentDevice>, ICollection<Device>>(agentDevices);
                }

                // Jobs are fetched by the source record's AgentGuid through the service proxy, and
                // the service's job array is mapped to web job models.
                if (selectedProperties.Any(x => typeof(Common.Models.Jobs.Job).IsAssignableFrom(x.Key)))
                {
                    var azureJobs = proxy.GetJobs(source.AgentGuid, true);
                    destination.Jobs = this.mapper.Map<Service.BLL.Jobs.Job[], Common.Models.Jobs.Job[]>(azureJobs);
                }
            }
        }
    }
}
