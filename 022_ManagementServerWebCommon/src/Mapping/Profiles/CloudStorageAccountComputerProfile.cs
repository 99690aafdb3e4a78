/*
 * Configures AutoMapper to turn a computer account record into the web-layer computer model, and
 * that model into the delete view model.
 */
using AutoMapper;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Web.Common.Models.CloudStorageAccountComputers;
using CloudStorageAccountComputer = ManagementServer.Web.Common.Models.CloudStorageAccountComputers.CloudStorageAccountComputer;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    public class CloudStorageAccountComputerProfile : Profile
    {
        public CloudStorageAccountComputerProfile()
        {
            // The id is renamed, and the offset timestamps become UTC DateTime values, e.g. 10:00
            // +02:00 maps to 08:00 with Kind Utc.
            CreateMap<ApfComputerAccount, CloudStorageAccountComputer>()
                .ForMember(
                    destinationMember => destinationMember.CloudStorageAccountComputerId,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputerAccId)
                )
                .ForMember(
                    destinationMember => destinationMember.Created,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Created.UtcDateTime)
                )
                .ForMember(
                    destinationMember => destinationMember.Modified,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Modified.UtcDateTime)
                );

            CreateMap<CloudStorageAccountComputer, DeleteCloudStorageAccountComputerViewModel>();
        }
    }
}
