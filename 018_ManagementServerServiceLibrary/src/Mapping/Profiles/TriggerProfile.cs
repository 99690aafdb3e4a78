/*
 * Registers AutoMapper maps that convert schedule triggers between the agent service types and the
 * business types in Jobs.Schedule, in both directions. Trigger is the root pair; NoTrigger and
 * OneTimeTrigger chain directly onto it. The minutes-and-seconds, hourly, daily, weekly and
 * monthly triggers chain onto OneTimeTrigger instead. Each recurring trigger therefore passes
 * through two base maps, for example DailyTrigger to OneTimeTrigger to Trigger, and configuration
 * on either base reaches it.
 */
using ManagementServer.Service.BLL.Jobs.Schedule;
using AutoMapper;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class TriggerProfile : Profile
    {
        public TriggerProfile()
        {
            this.CreateMap<AgentService.Trigger, Trigger>();
            this.CreateMap<Trigger, AgentService.Trigger>();

            this.CreateMap<AgentService.NoTrigger, NoTrigger>().IncludeBase<AgentService.Trigger, Trigger>();
            this.CreateMap<NoTrigger, AgentService.NoTrigger>().IncludeBase<Trigger, AgentService.Trigger>();

            this.CreateMap<AgentService.OneTimeTrigger, OneTimeTrigger>().IncludeBase<AgentService.Trigger, Trigger>();
            this.CreateMap<OneTimeTrigger, AgentService.OneTimeTrigger>().IncludeBase<Trigger, AgentService.Trigger>();

            // Recurring triggers use OneTimeTrigger rather than Trigger as their base, so a map
            // requested for OneTimeTrigger can also produce any of these five types from a
            // matching runtime source.
            this.CreateMap<AgentService.MinutesAndSecondsTrigger, MinutesAndSecondsTrigger>().IncludeBase<AgentService.OneTimeTrigger, OneTimeTrigger>();
            this.CreateMap<MinutesAndSecondsTrigger, AgentService.MinutesAndSecondsTrigger>().IncludeBase<OneTimeTrigger, AgentService.OneTimeTrigger>();

            this.CreateMap<AgentService.HourlyTrigger, HourlyTrigger>().IncludeBase<AgentService.OneTimeTrigger, OneTimeTrigger>();
            this.CreateMap<HourlyTrigger, AgentService.HourlyTrigger>().IncludeBase<OneTimeTrigger, AgentService.OneTimeTrigger>();

            this.CreateMap<AgentService.DailyTrigger, DailyTrigger>().IncludeBase<AgentService.OneTimeTrigger, OneTimeTrigger>();
            this.CreateMap<DailyTrigger, AgentService.DailyTrigger>().IncludeBase<OneTimeTrigger, AgentService.OneTimeTrigger>();

            this.CreateMap<AgentService.WeeklyTrigger, WeeklyTrigger>().IncludeBase<AgentService.OneTimeTrigger, OneTimeTrigger>();
            this.CreateMap<WeeklyTrigger, AgentService.WeeklyTrigger>().IncludeBase<OneTimeTrigger, AgentService.OneTimeTrigger>();

            this.CreateMap<AgentService.MonthlyTrigger, MonthlyTrigger>().IncludeBase<AgentService.OneTimeTrigger, OneTimeTrigger>();
            this.CreateMap<MonthlyTrigger, AgentService.MonthlyTrigger>().IncludeBase<OneTimeTrigger, AgentService.OneTimeTrigger>();
        }
    }
}
