/*
 * Registers AutoMapper maps that convert retention policies between the agent service types and
 * the business types under Jobs.Settings.Retention, in both directions. The RetentionPolicy pair
 * is the base, and the three kinds (keep all backups, keep the most recent number, delete older
 * backups) each chain onto it with IncludeBase. Because of that link, a map requested for
 * RetentionPolicy picks the matching derived map from the runtime type of the source, so the
 * concrete kind survives the conversion.
 */
using AutoMapper;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class RetentionPolicyProfile : Profile
    {
        public RetentionPolicyProfile()
        {
            // Base pair for every retention kind below; configuration added to either of these two
            // maps is inherited by the three derived maps on the same side.
            this.CreateMap<AgentService.RetentionPolicy, BLL.Jobs.Settings.Retention.RetentionPolicy>();
            this.CreateMap<BLL.Jobs.Settings.Retention.RetentionPolicy, AgentService.RetentionPolicy>();

            this.CreateMap<AgentService.KeepAllBackups, BLL.Jobs.Settings.Retention.KeepAllBackups>().IncludeBase<AgentService.RetentionPolicy, BLL.Jobs.Settings.Retention.RetentionPolicy>();
            this.CreateMap<BLL.Jobs.Settings.Retention.KeepAllBackups, AgentService.KeepAllBackups>().IncludeBase<BLL.Jobs.Settings.Retention.RetentionPolicy, AgentService.RetentionPolicy>();

            this.CreateMap<AgentService.KeepTheMostRecentNumberOfBackups, BLL.Jobs.Settings.Retention.KeepTheMostRecentNumberOfBackups>().IncludeBase<AgentService.RetentionPolicy, BLL.Jobs.Settings.Retention.RetentionPolicy>();
            this.CreateMap<BLL.Jobs.Settings.Retention.KeepTheMostRecentNumberOfBackups, AgentService.KeepTheMostRecentNumberOfBackups>().IncludeBase<BLL.Jobs.Settings.Retention.RetentionPolicy, AgentService.RetentionPolicy>();

            this.CreateMap<AgentService.DeleteOlderBackups, BLL.Jobs.Settings.Retention.DeleteOlderBackups>().IncludeBase<AgentService.RetentionPolicy, BLL.Jobs.Settings.Retention.RetentionPolicy>();
            this.CreateMap<BLL.Jobs.Settings.Retention.DeleteOlderBackups, AgentService.DeleteOlderBackups>().IncludeBase<BLL.Jobs.Settings.Retention.RetentionPolicy, AgentService.RetentionPolicy>();
        }
    }
}
