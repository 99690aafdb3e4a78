/*
 * Maps hypervisor descriptions between the agent service types and the BLL virtualization types in
 * both directions, for the base hypervisor and its Hyper-V and VMware forms. Each derived map
 * inherits the base member rules through IncludeBase, so the two base maps must stay registered
 * for the derived ones to resolve.
 */
using AutoMapper;
using ManagementServer.Service.Library.AgentService;
using BllHypervisor = ManagementServer.Service.BLL.Jobs.Virtualization.Hypervisor;
using BllHyperVHypervisor = ManagementServer.Service.BLL.Jobs.Virtualization.HyperVHypervisor;
using BllVMwareHypervisor = ManagementServer.Service.BLL.Jobs.Virtualization.VMwareHypervisor;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class HypervisorProfile : Profile
    {
        public HypervisorProfile()
        {
            CreateMap<Hypervisor, BLL.Jobs.Virtualization.Hypervisor>();
            CreateMap<BLL.Jobs.Virtualization.Hypervisor, Hypervisor>();

            CreateMap<HyperVHypervisor, BLL.Jobs.Virtualization.HyperVHypervisor>()
                .IncludeBase<Hypervisor, BLL.Jobs.Virtualization.Hypervisor>();

            CreateMap<BLL.Jobs.Virtualization.HyperVHypervisor, HyperVHypervisor>()
                .IncludeBase<BLL.Jobs.Virtualization.Hypervisor, Hypervisor>();

            CreateMap<VMwareHypervisor, BLL.Jobs.Virtualization.VMwareHypervisor>()
                .IncludeBase<Hypervisor, BLL.Jobs.Virtualization.Hypervisor>();

            // This is the reverse of the map above, written with the BllVMwareHypervisor alias for
            // the BLL type, and it inherits the base hypervisor rules through IncludeBase.
            CreateMap<BllVMwareHypervisor, VMwareHypervisor>()
                .IncludeBase<BLL.Jobs.Virtualization.Hypervisor, Hypervisor>();
        }
    }
}
