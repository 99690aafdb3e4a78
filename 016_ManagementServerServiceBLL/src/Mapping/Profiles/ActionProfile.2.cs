using AutoMapper;
using ManagementServer.DataEntities;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    /// <summary>
    /// Represents the implementation of  <see cref="Profile"/> to map the actions data-entities and data-contracts.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This profile has been implemeted using <a href="http://automapper.org/">AutoMapper</a> library.
    /// </para>
    /// </remarks>
    /// <seealso cref="ActionJobSchedule" />
    /// <seealso cref="backup_profile_schedules" />
    /// <seealso cref="DayType" />
    /// <seealso cref="day_type" />
    /// <seealso cref="MonthType" />
    /// <seealso cref="month_type" />
    /// <seealso cref="SelectionType" />
    /// <seealso cref="selection_type" />
    /// <seealso cref="WeekType" />
    /// <seealso cref="weektype" />
    /// <seealso cref="AutoMapper.Profile" />
    public class ActionProfile : Profile
    {
        /// <summary>
        /// Configures the profile for implementation.
        /// </summary>
        protected override void Configure()
        {
            // selectedMonths is ignored, so it keeps its default after reading and has to be
            // filled in by the caller.
            Mapper
                .CreateMap<month_type, MonthType>()
                .ForMember(destinationMember => destinationMember.selectedMonths, memberOptions => memberOptions.Ignore());
            // Nested day, week, month and selection types use the maps below when a schedule is
            // mapped.
            Mapper.CreateMap<backup_profile_schedules, ActionJobSchedule>();
            Mapper.CreateMap<selection_type, SelectionType>();
            Mapper.CreateMap<day_type, DayType>();
            Mapper.CreateMap<weektype, WeekType>();
            Mapper.CreateMap<ActionJobSchedule, backup_profile_schedules>();
            Mapper.CreateMap<SelectionType, selection_type>();
            Mapper.CreateMap<DayType, day_type>();
            Mapper.CreateMap<WeekType, weektype>();
            // The backup_profile_schedules back-link is ignored, so writing a month type never
            // changes the schedules tied to it.
            Mapper
                .CreateMap<MonthType, month_type>()
                .ForMember(destinationMember => destinationMember.backup_profile_schedules, memberOptions => memberOptions.Ignore());
        }
    }
}
