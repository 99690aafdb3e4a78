/*
 * Maps a database setup-installer record to its web model, exposing the record's GUID as the
 * model's BackupClientSetupInstallerId.
 */
using AutoMapper;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class BackupClientSetupInstallerProfile : Profile
    {
        public BackupClientSetupInstallerProfile()
        {
            CreateMap<Database.Model.BackupClientSetupInstaller, BackupClientSetupInstaller>()
                .ForMember(destinationMember => destinationMember.BackupClientSetupInstallerId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupClientSetupInstallerGuid));
        }
    }
}
