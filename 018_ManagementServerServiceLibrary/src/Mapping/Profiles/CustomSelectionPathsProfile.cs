using AutoMapper;
using ManagementServer.Service.Library.AgentService;

// ReSharper disable CheckNamespace

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class CustomSelectionPathsProfile : Profile
    {
        public CustomSelectionPathsProfile()
        {
            // Maps agent rows straight into database entities; there is no reverse map for paths.
            CreateMap<custom_selection_paths, Database.Model.custom_selection_paths>();
        }
    }
}
