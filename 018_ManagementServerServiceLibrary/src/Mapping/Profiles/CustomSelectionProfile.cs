/*
 * Maps the agent's custom selection row to the database model entity and back, matching members by
 * name with no custom rules.
 */
using AutoMapper;
using ManagementServer.Service.Library.AgentService;

// ReSharper disable CheckNamespace

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class CustomSelectionProfile : Profile
    {
        public CustomSelectionProfile()
        {
            CreateMap<custom_selection, Database.Model.custom_selection>();
            CreateMap<Database.Model.custom_selection, custom_selection>();
        }
    }
}
