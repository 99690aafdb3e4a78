/*
 * Maps a BackupPolicy2 to a BackupRetentionJob; IncludeBase applies the BackupPolicy2-to-Job map's
 * member rules to the inherited Job members.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class BackupRetentionJobProfile : Profile
    {
        public BackupRetentionJobProfile()
        {
            CreateMap<BackupPolicy2, BackupRetentionJob>()
                .IncludeBase<BackupPolicy2, Job>();
        }
    }
}
