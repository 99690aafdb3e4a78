/*
 * Maps a BackupPolicy2 onto an ImageBackupJob using only the inherited BackupPolicy2-to-Job member
 * settings, with no image-specific rules.
 */
using AutoMapper;

using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class ImageBackupJobProfile : Profile
    {
        public ImageBackupJobProfile()
        {
            CreateMap<BackupPolicy2, ImageBackupJob>()
                .IncludeBase<BackupPolicy2, Job>();
        }
    }
}
