/*
 * Maps file system paths between the agent service types and the BLL virtualization types in both
 * directions, for the base path and its local and network forms. Each derived map uses IncludeBase
 * to reuse the base map's member rules, so the base maps must stay registered for the derived ones
 * to resolve.
 */
using AutoMapper;
using ManagementServer.Service.BLL.Jobs.Virtualization;
using ManagementServer.Service.Library.AgentService;

// ReSharper disable CheckNamespace

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class FileSystemPathProfile : Profile
    {
        public FileSystemPathProfile()
        {
            CreateMap<AgentService.FileSystemPath, BLL.Jobs.Virtualization.FileSystemPath>();
            CreateMap<BLL.Jobs.Virtualization.FileSystemPath, AgentService.FileSystemPath>();

            // Each derived pair names the matching base map in both directions, so a rule added to
            // a base map reaches local and network paths alike.
            CreateMap<AgentService.LocalPath, BLL.Jobs.Virtualization.LocalPath>()
                .IncludeBase<AgentService.FileSystemPath, BLL.Jobs.Virtualization.FileSystemPath>();
            CreateMap<BLL.Jobs.Virtualization.LocalPath, AgentService.LocalPath>()
                .IncludeBase<BLL.Jobs.Virtualization.FileSystemPath, AgentService.FileSystemPath>();

            CreateMap<AgentService.NetworkPath, BLL.Jobs.Virtualization.NetworkPath>()
                .IncludeBase<AgentService.FileSystemPath, BLL.Jobs.Virtualization.FileSystemPath>();
            CreateMap<BLL.Jobs.Virtualization.NetworkPath, AgentService.NetworkPath>()
                .IncludeBase<BLL.Jobs.Virtualization.FileSystemPath, AgentService.FileSystemPath>();
        }
    }
}
