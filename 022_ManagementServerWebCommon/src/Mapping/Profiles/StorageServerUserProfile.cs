/*
 * Maps an ObnoLor user onto the console's StorageServerUser in one direction only, renaming
 * UsedDiskBytes to UsedBytes and NumComputers to NumberOfComputers while other members match by
 * name.
 */
using AutoMapper;
using ObnoLorUser = ManagementServer.BackupServerClient.WebApplication.Models.User;
using StorageServerUser = ManagementServer.Service.BLL.Models.StorageServerUser;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    public class StorageServerUserProfile : Profile
    {
        public StorageServerUserProfile()
        {
            CreateMap<ObnoLorUser, StorageServerUser>()
                .ForMember(destinationMember => destinationMember.UsedBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedDiskBytes))
                .ForMember(destinationMember => destinationMember.NumberOfComputers, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.NumComputers));
        }
    }
}
