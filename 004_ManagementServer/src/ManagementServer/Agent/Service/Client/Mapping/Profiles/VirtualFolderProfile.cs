/*
 * Maps folders to the agent service folder type and applies the shared ApplyVirtualObjectMapping
 * extension.
 */
using AutoMapper;

namespace ManagementServer.Agent.Service.Client.Mapping.Profiles
{
    public class VirtualFolderProfile : Profile
    {
        public VirtualFolderProfile()
        {
            CreateMap<ALVONO.Folder, AgentService.VirtualFolder>().ApplyVirtualObjectMapping();
        }
    }
}
