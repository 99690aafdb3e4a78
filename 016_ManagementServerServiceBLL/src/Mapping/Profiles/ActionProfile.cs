using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Mapping.Actions;


namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    /// <summary>
    /// Custom mapping rules for Action
    /// </summary>
    public class ActionProfile : Profile
    {
        /// <summary>
        /// Initializes custom profile
        /// </summary>
        public ActionProfile()
        {
            // The reverse direction copies every member by name with no exceptions.
            CreateMap<action, Action>();
            // An action's groups are read back as business groups; access flags and the latest
            // note are the caller's to fill, as Group.ConvertToGroup leaves them.
            CreateMap<group, Group>()
                .ForMember(destinationMember => destinationMember.CanAccess, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.CanAccessParent, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.LatestNote, memberOptions => memberOptions.Ignore());
            // The job status, agent and group links are not copied from the business model, so
            // mapping onto an existing entity leaves its current links in place.
            CreateMap<Action, action>()
                .ForMember(destinationMember => destinationMember.jobStatuses, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.agents, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.groups, memberOptions => memberOptions.Ignore())
                .AfterMap<AfterMapActionAction>();
        }
    }
}
