/*
 * Declares Schedule as an abstract OData complex type with seven concrete subtypes under the
 * "Schedules" namespace. They are used as inline values, such as FileBackupJob.Schedule, rather
 * than as addressable entities. The version and route prefix arguments are unused.
 */
using Microsoft.AspNet.OData.Builder;
using Microsoft.AspNetCore.Mvc;

using ManagementServer.Web.Common.Models.Jobs.Schedules;

namespace ManagementServer.Web.ModelConfigurations
{
    public class SchedulesConfiguration : IModelConfiguration
    {
        public void Apply(ODataModelBuilder builder, ApiVersion apiVersion, string routePrefix)
        {
            builder.ComplexType<Schedule>().Namespace = "Schedules";

            // Because Schedule is abstract, each schedule value in a request or response carries
            // its concrete type, for example Schedules.WeeklySchedule.
            builder.ComplexType<Schedule>().Abstract();

            builder.ComplexType<NoSchedule>().Namespace = "Schedules";
            // Each subtype must derive from Schedule to be accepted where a Schedule property is
            // declared, so a new schedule kind needs both its namespace line and its DerivesFrom
            // line.
            builder.ComplexType<NoSchedule>().DerivesFrom<Schedule>();
            builder.ComplexType<OneTimeSchedule>().Namespace = "Schedules";
            builder.ComplexType<OneTimeSchedule>().DerivesFrom<Schedule>();
            builder.ComplexType<DailySchedule>().Namespace = "Schedules";
            builder.ComplexType<DailySchedule>().DerivesFrom<Schedule>();
            builder.ComplexType<HourlySchedule>().Namespace = "Schedules";
            builder.ComplexType<HourlySchedule>().DerivesFrom<Schedule>();
            builder.ComplexType<MinuteSchedule>().Namespace = "Schedules";
            builder.ComplexType<MinuteSchedule>().DerivesFrom<Schedule>();
            builder.ComplexType<MonthlySchedule>().Namespace = "Schedules";
            builder.ComplexType<MonthlySchedule>().DerivesFrom<Schedule>();
            builder.ComplexType<WeeklySchedule>().Namespace = "Schedules";
            builder.ComplexType<WeeklySchedule>().DerivesFrom<Schedule>();
        }
    }
}
