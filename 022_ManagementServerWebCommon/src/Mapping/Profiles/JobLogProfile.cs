/*
 * Converts service-layer job log records into the job log view model and service targets into job
 * targets, using AutoMapper with validation checked against source members. Each on/off option on
 * the source fills two destination members: an *Enabled member takes the raw nullable bool, and a
 * same-named member takes the value that OnOffValueResolver produces from it. Message collections
 * and the raw log are kept out of this map.
 */
namespace ManagementServer.Web.Common.Mapping.Profiles
{
    using AutoMapper;
    using LogTransforms;
    using ManagementServer.Service.BLL;
    using ManagementServer.Web.Common.Mapping.ValueResolvers;
    using ManagementServer.Web.Common.Models;
    using ManagementServer.Web.Common.Models.Jobs;
    using JobLog = ManagementServer.Service.BLL.JobLog;

    public class JobLogProfile : Profile
    {
        public JobLogProfile()
        {
            // MemberList.Source makes configuration validation require every source member to be
            // consumed by some destination member, not every destination member to be filled; the
            // DoNotValidate calls below exempt the source members this map deliberately drops.
            this.CreateMap<JobLog, JobLogViewModel>(MemberList.Source)
                .ForSourceMember(sourceMember => sourceMember.AgentId, memberOptions => memberOptions.DoNotValidate())
                .ForSourceMember(sourceMember => sourceMember.Log, memberOptions => memberOptions.DoNotValidate())
                .ForSourceMember(sourceMember => sourceMember.ExtraInfoMessages, memberOptions => memberOptions.DoNotValidate())
                .ForSourceMember(sourceMember => sourceMember.InfoMessages, memberOptions => memberOptions.DoNotValidate())
                .ForSourceMember(sourceMember => sourceMember.Warnings, memberOptions => memberOptions.DoNotValidate())
                .ForSourceMember(sourceMember => sourceMember.Errors, memberOptions => memberOptions.DoNotValidate())
                .ForMember(destinationMember => destinationMember.CompressionEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Compression))
                .ForMember(destinationMember => destinationMember.Compression, memberOptions => memberOptions.MapFrom<OnOffValueResolver, bool?>(sourceMember => sourceMember.Compression))
                .ForMember(destinationMember => destinationMember.DeleteOnlyIncrementalAndDifferentialBackupsEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeleteOnlyIncrementalAndDifferentialBackups))
                .ForMember(destinationMember => destinationMember.DeleteOnlyIncrementalAndDifferentialBackups, memberOptions => memberOptions.MapFrom<OnOffValueResolver, bool?>(sourceMember => sourceMember.DeleteOnlyIncrementalAndDifferentialBackups))
                .ForMember(destinationMember => destinationMember.ElapsedTimeInSeconds, memberOptions => memberOptions.Condition(source => source.ElapsedTimeInSeconds.HasValue))
                .ForMember(destinationMember => destinationMember.EncryptionEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Encryption))
                .ForMember(destinationMember => destinationMember.Encryption, memberOptions => memberOptions.MapFrom<OnOffValueResolver, bool?>(sourceMember => sourceMember.Encryption))
                .ForMember(destinationMember => destinationMember.JobType, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.JobLogType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.JobType))
                .ForMember(destinationMember => destinationMember.OpenFileBackupEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OpenFileBackup))
                .ForMember(destinationMember => destinationMember.OpenFileBackup, memberOptions => memberOptions.MapFrom<OnOffValueResolver, bool?>(sourceMember => sourceMember.OpenFileBackup))
                .ForMember(destinationMember => destinationMember.OpenFileCopyEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OpenFileCopy))
                .ForMember(destinationMember => destinationMember.OpenFileCopy, memberOptions => memberOptions.MapFrom<OnOffValueResolver, bool?>(sourceMember => sourceMember.OpenFileCopy))
                .ForMember(destinationMember => destinationMember.RemoveIndexAndLogsEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.RemoveIndexAndLogs))
                .ForMember(destinationMember => destinationMember.RemoveIndexAndLogs, memberOptions => memberOptions.MapFrom<OnOffValueResolver, bool?>(sourceMember => sourceMember.RemoveIndexAndLogs))
                .ForMember(destinationMember => destinationMember.ReportOnlyModeEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ReportOnlyMode))
                .ForMember(destinationMember => destinationMember.ReportOnlyMode, memberOptions => memberOptions.MapFrom<OnOffValueResolver, bool?>(sourceMember => sourceMember.ReportOnlyMode));

            // Target to JobTarget uses only name matching, again validated against source members,
            // so a new Target member with no JobTarget counterpart fails validation.
            this.CreateMap<Target, JobTarget>(MemberList.Source);
        }
    }
}
