/*
 * Defines two-way AutoMapper maps for backup policy schedules between the agent service contract
 * type and the BLL model, relying on default member-name matching.
 */
using AutoMapper;
using LIB = ManagementServer.Service.Library;
using BLL = ManagementServer.Service.BLL;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class BackupPolicyScheduleProfile : Profile
    {
        public BackupPolicyScheduleProfile()
        {
            CreateMap<LIB.AgentService.BackupPolicySchedule, BLL.BackupPolicySchedule>();
            CreateMap<BLL.BackupPolicySchedule, LIB.AgentService.BackupPolicySchedule>();
        }
    }
}
