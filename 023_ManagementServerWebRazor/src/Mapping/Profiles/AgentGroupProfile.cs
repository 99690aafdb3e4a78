/*
 * Registers an AutoMapper map from AgentGroup to Agent, copying members whose names match.
 */
using AutoMapper;

using ManagementServer.Web.Common.Models;

namespace ManagementServer.Web.Razor.Mapping.Profiles
{
    internal class AgentGroupProfile : Profile
    {
        public AgentGroupProfile()
        {
            CreateMap<AgentGroup, Agent>();
        }
    }
}
