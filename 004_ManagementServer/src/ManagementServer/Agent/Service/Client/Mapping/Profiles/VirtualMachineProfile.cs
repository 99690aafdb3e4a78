/*
 * Maps the engine's VMware and Hyper-V machines onto the agent service's own virtual machine
 * types, each through the shared name-and-parent mapping.
 */
using AutoMapper;

namespace ManagementServer.Agent.Service.Client.Mapping.Profiles
{
    public class VirtualMachineProfile : Profile
    {
        public VirtualMachineProfile()
        {
            CreateMap<ALVONO.VMwareMachine, AgentService.VMwareVirtualMachine>().ApplyVirtualObjectMapping();
            CreateMap<ALVONO.HyperVMachine, AgentService.HyperVVirtualMachine>().ApplyVirtualObjectMapping();
        }
    }
}
