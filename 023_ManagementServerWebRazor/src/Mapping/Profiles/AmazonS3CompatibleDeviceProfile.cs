/*
 * Registers the map from the shared Amazon S3 compatible device model to its view model, and
 * configuration validation checks that every source member is mapped.
 */
using AutoMapper;

using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Razor.Models.Devices;

namespace ManagementServer.Web.Razor.Mapping.Profiles
{
    public class AmazonS3CompatibleDeviceProfile : Profile
    {
        public AmazonS3CompatibleDeviceProfile()
        {
            CreateMap<AmazonS3CompatibleDevice, AmazonS3CompatibleDeviceViewModel>(MemberList.Source);
        }
    }
}
