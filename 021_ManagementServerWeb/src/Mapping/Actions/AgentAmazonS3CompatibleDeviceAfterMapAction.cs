/*
 * Sets an S3-compatible device's quota from the license service after mapping.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;

namespace ManagementServer.Web.Mapping.Actions
{
    public class AgentAmazonS3CompatibleDeviceAfterMapAction : IMappingAction<AgentAmazonS3CompatibleDevice, AmazonS3CompatibleDevice>
    {
        private readonly ILicenseService licenseService;

        public AgentAmazonS3CompatibleDeviceAfterMapAction(ILicenseService licenseService)
        {
            this.licenseService = licenseService;
        }

        public void Process(AgentAmazonS3CompatibleDevice source, AmazonS3CompatibleDevice destination, ResolutionContext context)
        {
            destination.QuotaInGigabytes = licenseService.GetQuotaInGigabytes(source);
            // Quota becomes true for any quota of zero or more, such as 0 or 50. A negative value
            // such as -1 is still stored in QuotaInGigabytes but leaves Quota as mapped.
            if (destination.QuotaInGigabytes >= 0)
            {
                destination.Quota = true;
            }
        }
    }
}
