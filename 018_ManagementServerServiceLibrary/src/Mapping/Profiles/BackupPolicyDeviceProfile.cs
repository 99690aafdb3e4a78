/*
 * Maps backup policy devices both ways between the agent service contract type and the BLL model,
 * by member name only.
 */
using AutoMapper;
using ManagementServer.Service.BLL;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class BackupPolicyDeviceProfile : Profile
    {
        public BackupPolicyDeviceProfile() 
        {
            CreateMap<AgentService.BackupPolicyDevice, BackupPolicyDevice>();
            CreateMap<BackupPolicyDevice, AgentService.BackupPolicyDevice>();
        }
    }
}
