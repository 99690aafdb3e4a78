/*
 * Maps a BackupPolicy2 onto an ImageRestoreJob using only the inherited BackupPolicy2-to-Job
 * member settings, with no restore-specific rules.
 */
using AutoMapper;

using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class ImageRestoreJobProfile : Profile
    {
        public ImageRestoreJobProfile()
        {
            CreateMap<BackupPolicy2, ImageRestoreJob>()
                .IncludeBase<BackupPolicy2, Job>();
        }
    }
}
