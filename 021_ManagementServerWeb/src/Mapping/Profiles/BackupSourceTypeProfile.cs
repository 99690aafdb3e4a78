/*
 * Registers an AutoMapper map from BackupSourceObjectType to BackupSourceType; with
 * MemberList.Source, validation requires each source member to find a destination.
 */
namespace ManagementServer.Web.Mapping.Profiles
{
    using ManagementServer.Service.BLL;
    using ManagementServer.Web.Common.Models.Jobs;

    public class BackupSourceTypeProfile : global::AutoMapper.Profile
    {
        public BackupSourceTypeProfile()
        {
            this.CreateMap<BackupSourceObjectType, BackupSourceType>(global::AutoMapper.MemberList.Source);
        }
    }
}
