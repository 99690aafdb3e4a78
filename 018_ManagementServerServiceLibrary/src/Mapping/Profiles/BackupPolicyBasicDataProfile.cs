/*
 * Maps backup policy basic data in both directions between the agent service contract type and the
 * BLL model by member name.
 */
using AutoMapper;
using ManagementServer.Service.BLL;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class BackupPolicyBasicDataProfile : Profile
    {
        public BackupPolicyBasicDataProfile()
        {
            CreateMap<AgentService.BackupPolicyBasicData, BackupPolicyBasicData>();
            CreateMap<BackupPolicyBasicData, AgentService.BackupPolicyBasicData>();
        }
    }
}
