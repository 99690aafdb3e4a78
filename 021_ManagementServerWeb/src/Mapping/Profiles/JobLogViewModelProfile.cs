using AutoMapper;

using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class JobLogViewModelProfile : Profile
    {
        public JobLogViewModelProfile()
        {
            // MemberList.Source means configuration validation fails unless every job_history
            // member is either mapped or excluded with DoNotValidate. Adding a property to
            // job_history therefore requires an entry here. The DoNotValidate calls exclude the
            // agent id and the agent, job_log and notifications navigations, so they never reach
            // the view model. Renamed pairs: SizeInBytes becomes BytesCompleted, NumberOfFiles
            // becomes FilesCompleted, and DurationInSeconds becomes ElapsedTimeInSeconds.
            CreateMap<job_history, JobLogViewModel>(MemberList.Source)
                // Ignore memberOptions, (missing from one or both model classes)
                .ForSourceMember(sourceMember => sourceMember.AgentId,
                    memberOptions => memberOptions.DoNotValidate())
                // Map destinationMember from sourceMember
                .ForMember(destinationMember => destinationMember.StartDateTime,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.StartDateTime))
                // Map destinationMember from sourceMember
                .ForMember(destinationMember => destinationMember.EndDateTime,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.EndDateTime))
                // Map destinationMember from sourceMember
                .ForMember(destinationMember => destinationMember.BytesCompleted,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.SizeInBytes))
                // Map destinationMember from sourceMember
                .ForMember(destinationMember => destinationMember.FilesCompleted,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.NumberOfFiles))
                // Map destinationMember from sourceMember
                .ForMember(destinationMember => destinationMember.ElapsedTimeInSeconds,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DurationInSeconds))
                // Ignore memberOptions, (missing from one or both model classes)
                .ForSourceMember(sourceMember => sourceMember.agent,
                    memberOptions => memberOptions.DoNotValidate())
                // Ignore memberOptions, (missing from one or both model classes)
                .ForSourceMember(sourceMember => sourceMember.job_log,
                    memberOptions => memberOptions.DoNotValidate())
                // Ignore memberOptions, (missing from one or both model classes)
                .ForSourceMember(sourceMember => sourceMember.notifications,
                    memberOptions => memberOptions.DoNotValidate());
        }
    }
}
