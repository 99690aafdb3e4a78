/*
 * Converts between restore policies and FileRestoreJob. The policy-to-job direction overrides
 * three members, and the reverse direction uses plain name matching.
 */
using AutoMapper;

using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class FileRestoreJobProfile : Profile
    {
        public FileRestoreJobProfile()
        {
            CreateMap<FileRestoreJob, RestorePolicy>();

            CreateMap<RestorePolicy, FileRestoreJob>()
                .ForMember(destinationMember => destinationMember.JobId,
                    memberOptions => memberOptions.MapFrom(sourceMember => (long?) null))
                .ForMember(destinationMember => destinationMember.JobName,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Name ?? sourceMember.SessionName))
                .ForMember(destinationMember => destinationMember.RunningJobId,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.RunningJobId != 0L ? (long?) sourceMember.RunningJobId : null));
        }
    }
}
