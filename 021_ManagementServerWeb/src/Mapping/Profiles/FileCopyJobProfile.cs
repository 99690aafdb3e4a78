/*
 * Maps a BackupPolicy2 onto a FileCopyJob by reusing the BackupPolicy2-to-Job member settings,
 * with no file-copy rules of its own.
 */
using AutoMapper;

using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class FileCopyJobProfile : Profile
    {
        public FileCopyJobProfile()
        {
            CreateMap<BackupPolicy2, FileCopyJob>()
                .IncludeBase<BackupPolicy2, Job>();
        }
    }
}
