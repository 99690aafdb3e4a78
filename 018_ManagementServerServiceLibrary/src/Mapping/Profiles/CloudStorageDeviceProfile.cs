/*
 * Maps an agent service cloud storage device into its BLL type in one direction only; no map back
 * to the agent type is registered.
 */
using AutoMapper;
using ManagementServer.Service.Library.AgentService;

// ReSharper disable CheckNamespace

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class CloudStorageDeviceProfile : Profile
    {
        public CloudStorageDeviceProfile()
        {
            CreateMap<CloudStorageDevice, BLL.CloudStorageDevice>();
        }
    }
}
