/*
 * Maps datastores to the agent service type; MemberList.Source makes configuration validation
 * check every source member.
 */
using AutoMapper;

namespace ManagementServer.Agent.Service.Client.Mapping.Profiles
{
    public class VirtualDatastoreProfile : Profile
    {
        public VirtualDatastoreProfile()
        {
            CreateMap<ALVONO.DataStore, AgentService.VirtualDatastore>(MemberList.Source);
        }
    }
}
