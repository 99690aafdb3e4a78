/*
 * Registers an AutoMapper map from BackupSourceObject to RestoreSourceListResult that copies
 * same-named members by convention.
 */
namespace ManagementServer.Web.Mapping.Profiles
{
    using System;

    using ManagementServer.Service.BLL;
    using ManagementServer.Web.Common.Models.Jobs;

    public class BackupSourceObjectProfile : global::AutoMapper.Profile
    {
        public BackupSourceObjectProfile()
        {
            // Modified is converted to UTC only when it has a value, so a missing date stays null.
            // An Unspecified-kind value is treated as local time.
            this.CreateMap<BackupSourceObject, RestoreSourceListResult>()
                .ForMember(
                    destinationMember => destinationMember.Modified,
                    memberOptions => memberOptions.MapFrom(sourceMember =>
                        sourceMember.Modified.HasValue ? sourceMember.Modified.Value.ToUniversalTime() : (DateTime?)null));
        }
    }
}
