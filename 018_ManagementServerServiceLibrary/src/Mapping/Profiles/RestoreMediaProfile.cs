/*
 * Registers AutoMapper maps that convert restore media between the agent and business types in
 * both directions, and adds a virtual machine restore media pair.
 */
using AutoMapper;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class RestoreMediaProfile : Profile
    {
        public RestoreMediaProfile()
        {
            this.CreateMap<AgentService.RestoreMedia, BLL.RestoreMedia>();
            this.CreateMap<BLL.RestoreMedia, AgentService.RestoreMedia>();

            // Chained on the RestoreMedia pair, so mapping a RestoreMedia-typed value that holds
            // the virtual machine variant produces the virtual machine type.
            this.CreateMap<AgentService.VirtualMachineRestoreMedia, BLL.Jobs.Virtualization.VirtualMachineRestoreMedia>().IncludeBase<AgentService.RestoreMedia, BLL.RestoreMedia>();
            this.CreateMap<BLL.Jobs.Virtualization.VirtualMachineRestoreMedia, AgentService.VirtualMachineRestoreMedia>().IncludeBase<BLL.RestoreMedia, AgentService.RestoreMedia>();
        }
    }
}
