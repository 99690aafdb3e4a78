/*
 * Maps a BackupPolicy2 to a BackupImportJob, reusing the member configuration of the
 * BackupPolicy2-to-Job map.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class BackupImportJobProfile : Profile
    {
        public BackupImportJobProfile()
        {
            CreateMap<BackupPolicy2, BackupImportJob>()
                .IncludeBase<BackupPolicy2, Job>();
        }
    }
}
