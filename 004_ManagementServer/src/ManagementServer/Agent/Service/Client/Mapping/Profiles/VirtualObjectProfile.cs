/*
 * Maps the base virtual object and, through Include, lets AutoMapper use the folder, VMware or
 * Hyper-V map when the source is one of those subtypes.
 */
using AutoMapper;

namespace ManagementServer.Agent.Service.Client.Mapping.Profiles
{
    public class VirtualObjectProfile : Profile
    {
        public VirtualObjectProfile()
        {
            CreateMap<ALVONO.VirtualObject, AgentService.VirtualObject>().ApplyVirtualObjectMapping().Include<ALVONO.Folder, AgentService.VirtualFolder>()
                .Include<ALVONO.VMwareMachine, AgentService.VMwareVirtualMachine>()
                .Include<ALVONO.HyperVMachine, AgentService.HyperVVirtualMachine>();
        }
    }
}
