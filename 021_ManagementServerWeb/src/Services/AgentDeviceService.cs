/*
 * Sends changes to an agent's Amazon S3 compatible device through a management service client
 * proxy and returns the updated device. The public method owns the proxy and clears cached results
 * for the device set afterwards. The private step maps the device, resolves the agent's GUID and
 * handles the license key around the call.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ManagementServer.Web.ManagementServiceClient;
using AutoMapper;

namespace ManagementServer.Web.Services
{
    public class AgentDeviceService
    {
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;

        public AgentDeviceService(ManagementServerDatabase database, IMapper mapper, ManagementServiceClientProxyFactory managementServiceClientProxyFactory)
        {
            this.database = database;
            this.mapper = mapper;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
        }

        public ManagementServer.Service.BLL.Models.Agent.Devices.AgentAmazonS3CompatibleDevice UpdateAgentDevice(AgentAmazonS3CompatibleDevice agentDevice)
        {
            // The proxy is created for each call and disposed when the using block ends.
            using (var managementServiceClientProxy = managementServiceClientProxyFactory.Create())
            {
                var result = UpdateDevice(agentDevice, managementServiceClientProxy);
                // Invalidation runs only after UpdateDevice returns, so a failed update leaves
                // cached results untouched.
                DatabaseConfiguration.Cache.InvalidateSets(
                    new[] { nameof(AgentAmazonS3CompatibleDevice) });
                return result;
            }
        }

        private ManagementServer.Service.BLL.Models.Agent.Devices.AgentAmazonS3CompatibleDevice UpdateDevice(AgentAmazonS3CompatibleDevice agentDevice, ManagementServiceClientProxy managementServiceClientProxy)
        {
            var mapped = mapper.Map<AgentAmazonS3CompatibleDevice, ManagementServer.Service.BLL.Models.Agent.Devices.AgentAmazonS3CompatibleDevice>(agentDevice);
            // Single throws if no agent has this id, and the service is addressed by the agent's
            // GUID rather than its numeric id.
            var agent = database.agents.Single(x => x.AgentId == agentDevice.AgentId);
            if (mapped.BackupClientLicenseKey != null)
            {
                // The license key is cleared so the update never sends it to the service.
                mapped.BackupClientLicenseKey = null;
            }
            // The result's license key is then set from the incoming device's cloud storage
            // account, or to null when there is no account.
            var result = managementServiceClientProxy.UpdateAgentDevice(agent.AgentGuid, mapped);
            (result as ManagementServer.Service.BLL.Models.Agent.Devices.AgentAmazonS3CompatibleDevice).BackupClientLicenseKey = agentDevice.AmazonS3CompatibleCloudStorageAccount?.BackupClientLicenseKey;
            return result as ManagementServer.Service.BLL.Models.Agent.Devices.AgentAmazonS3CompatibleDevice;
        }
    }
}
