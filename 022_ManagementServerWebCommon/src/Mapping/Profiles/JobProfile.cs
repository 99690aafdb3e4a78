/*
 * Maps job history database rows to the web JobHistory model, naming JobType and Status explicitly
 * alongside convention-matched members.
 */
namespace ManagementServer.Web.Common.Mapping.Profiles
{
    using AutoMapper;
    using ManagementServer.Web.Common.Models.Jobs;

    public class JobProfile : Profile
    {
        public JobProfile()
        {
            this.CreateMap<Database.Model.job_history, JobHistory>()
                .ForMember(destinationMember => destinationMember.JobType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.JobType))
                .ForMember(destinationMember => destinationMember.Status, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Status));
        }
    }
}
