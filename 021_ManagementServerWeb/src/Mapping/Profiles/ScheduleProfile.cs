/*
 * Registers two-way AutoMapper conversion between BackupPolicySchedule and Schedule, with
 * ScheduleConverter handling both directions completely.
 */
using ManagementServer.Service.BLL;
using AutoMapper;
using ManagementServer.Web.Common.Models.Jobs.Schedules;
using ManagementServer.Web.Mapping.Converters;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class ScheduleProfile : Profile
    {
        public ScheduleProfile()
        {
            // The member-list choice only affects configuration validation, since ConvertUsing
            // replaces per-member mapping.
            CreateMap<BackupPolicySchedule, Schedule>(MemberList.Destination)
                .ConvertUsing<ScheduleConverter>();

            CreateMap<Schedule, BackupPolicySchedule>(MemberList.Source)
                .ConvertUsing<ScheduleConverter>();
        }
    }
}
