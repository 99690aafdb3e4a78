/*
 * Registers AutoMapper conversions that turn a backup server client's computer account record into
 * the business-layer cloud storage account computer model, and that model into the delete view
 * model.
 */
using AutoMapper;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class CloudStorageAccountComputerProfile : Profile
    {
        public CloudStorageAccountComputerProfile() 
        {
            // The id comes from ComputerAccId, and the timestamps become UTC DateTime values with
            // no offset; other members map by matching names.
            CreateMap<ManagementServer.BackupServerClient.WebApplication.Models.ApfComputerAccount, ManagementServer.Service.BLL.Models.CloudStorageAccountComputer>()
                .ForMember(destinationMember => destinationMember.CloudStorageAccountComputerId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputerAccId))
                .ForMember(destinationMember => destinationMember.Created, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Created.UtcDateTime))
                .ForMember(destinationMember => destinationMember.Modified, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Modified.UtcDateTime))
            ;

            // No member rules are set, so only members whose names match are filled.
            CreateMap<ManagementServer.Service.BLL.Models.CloudStorageAccountComputer, ManagementServer.Web.Common.Models.CloudStorageAccountComputers.DeleteCloudStorageAccountComputerViewModel>();
        }
    }

}
