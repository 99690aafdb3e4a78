using AutoMapper;
using ManagementServer.Service.Library.AgentService;

// ReSharper disable CheckNamespace

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class CustomSelectionPathsProfile : Profile
    {
        public CustomSelectionPathsProfile()
        {
            // Maps agent rows into database entities and back (the agent reads a selection's paths).
            CreateMap<custom_selection_paths, Database.Model.custom_selection_paths>();
            CreateMap<Database.Model.custom_selection_paths, custom_selection_paths>();
        }
    }
}
