/*
 * AutoMapper maps the notification entity to the Notification model, flattening related job, agent
 * and group data. It maps the model back by member name only.
 */
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    using AutoMapper;

    public class NotificationProfile : Profile
    {
        public NotificationProfile()
        {
            // GroupName and AgentName are read through the chain from job to agent to group, and
            // the job's status is translated by JobStatusMapper.
            CreateMap<notification, Notification>()
                .ForMember(destinationMember => destinationMember.GroupName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.job.agent.group.GroupName))
                .ForMember(destinationMember => destinationMember.AgentName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.job.agent.FriendlyName))
                .ForMember(destinationMember => destinationMember.JobStatusName, memberOptions => memberOptions.MapFrom(sourceMember => JobStatusMapper.Map(sourceMember.job.Status)));

            CreateMap<Notification, notification>();
        }
    }
}
