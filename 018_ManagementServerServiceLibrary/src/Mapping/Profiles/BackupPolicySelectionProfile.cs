/*
 * Maps backup policy selections both ways between the agent service contract and BLL types.
 */
using AutoMapper;
using LIB = ManagementServer.Service.Library;
using BLL = ManagementServer.Service.BLL;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class BackupPolicySelectionProfile : Profile
    {
        public BackupPolicySelectionProfile()
        {
            // IncludeBase makes each direction inherit the configuration of the
            // BasePolicySelection map of the same direction, which AutoMapper expects to find
            // configured.
            CreateMap<LIB.AgentService.BackupPolicySelection, BLL.BackupPolicySelection>()
                .IncludeBase<LIB.AgentService.BasePolicySelection, BLL.BasePolicySelection>();

            CreateMap<BLL.BackupPolicySelection, LIB.AgentService.BackupPolicySelection>()
                .IncludeBase<BLL.BasePolicySelection, LIB.AgentService.BasePolicySelection>();
        }
    }
}
