/*
 * Defines how AutoMapper turns a business-layer JobLog into the JobLogViewModel used by the web
 * layer. The profile is picked up with other AutoMapper profiles, and its constructor registers
 * one map that later Map calls use. Most job option flags are nullable booleans in the source, and
 * each one is written to two destination properties: the raw value goes to a property with an
 * Enabled suffix, and the same value passed through OnOffValueResolver goes to the property with
 * the source's name.
 */
namespace ManagementServer.Web.Mapping.Profiles
{
    using AutoMapper;
    using ManagementServer.Service.BLL;
    using ManagementServer.Web.Mapping.ValueResolvers;
    using ManagementServer.Web.Models.Jobs;

    /// <summary>
    /// AutoMapper profile for the <see cref="JobLog"/> class.
    /// </summary>
    public class JobLogProfile : Profile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobLogProfile"/> class.
        /// </summary>
        public JobLogProfile()
        {
            // MemberList.Source makes configuration validation require that every source member be
            // used, so source members the view model does not show (AgentId, Log and the message
            // and error collections) are ignored explicitly; removing one of those Ignore calls
            // would make validation report it as unmapped. Destination JobType is ignored, and the
            // source JobType goes to JobLogType instead. ElapsedTimeInSeconds is copied only when
            // the source value is not null, so a null source leaves whatever the destination
            // already holds. For example, Compression = true sets CompressionEnabled to true, and
            // Compression is set from OnOffValueResolver's result for true.
            CreateMap<JobLog, JobLogViewModel>(MemberList.Source)
                .ForSourceMember(sourceMember => sourceMember.AgentId, memberOptions => memberOptions.Ignore())
                .ForSourceMember(sourceMember => sourceMember.Log, memberOptions => memberOptions.Ignore())
                .ForSourceMember(sourceMember => sourceMember.ExtraInfoMessages, memberOptions => memberOptions.Ignore())
                .ForSourceMember(sourceMember => sourceMember.InfoMessages, memberOptions => memberOptions.Ignore())
                .ForSourceMember(sourceMember => sourceMember.Warnings, memberOptions => memberOptions.Ignore())
                .ForSourceMember(sourceMember => sourceMember.Errors, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.CompressionEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Compression))
                .ForMember(destinationMember => destinationMember.Compression, memberOptions => memberOptions.ResolveUsing<OnOffValueResolver, bool?>(sourceMember => sourceMember.Compression))
                .ForMember(destinationMember => destinationMember.DeleteOnlyIncrementalAndDifferentialBackupsEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeleteOnlyIncrementalAndDifferentialBackups))
                .ForMember(destinationMember => destinationMember.DeleteOnlyIncrementalAndDifferentialBackups, memberOptions => memberOptions.ResolveUsing<OnOffValueResolver, bool?>(sourceMember => sourceMember.DeleteOnlyIncrementalAndDifferentialBackups))
                .ForMember(destinationMember => destinationMember.ElapsedTimeInSeconds, memberOptions => memberOptions.Condition(source => source.ElapsedTimeInSeconds != null))
                .ForMember(destinationMember => destinationMember.EncryptionEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Encryption))
                .ForMember(destinationMember => destinationMember.Encryption, memberOptions => memberOptions.ResolveUsing<OnOffValueResolver, bool?>(sourceMember => sourceMember.Encryption))
                .ForMember(destinationMember => destinationMember.JobType, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.JobLogType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.JobType))
                .ForMember(destinationMember => destinationMember.OpenFileBackupEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OpenFileBackup))
                .ForMember(destinationMember => destinationMember.OpenFileBackup, memberOptions => memberOptions.ResolveUsing<OnOffValueResolver, bool?>(sourceMember => sourceMember.OpenFileBackup))
                .ForMember(destinationMember => destinationMember.OpenFileCopyEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OpenFileCopy))
                .ForMember(destinationMember => destinationMember.OpenFileCopy, memberOptions => memberOptions.ResolveUsing<OnOffValueResolver, bool?>(sourceMember => sourceMember.OpenFileCopy))
                .ForMember(destinationMember => destinationMember.RemoveIndexAndLogsEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.RemoveIndexAndLogs))
                .ForMember(destinationMember => destinationMember.RemoveIndexAndLogs, memberOptions => memberOptions.ResolveUsing<OnOffValueResolver, bool?>(sourceMember => sourceMember.RemoveIndexAndLogs))
                .ForMember(destinationMember => destinationMember.ReportOnlyModeEnabled, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ReportOnlyMode))
                .ForMember(destinationMember => destinationMember.ReportOnlyMode, memberOptions => memberOptions.ResolveUsing<OnOffValueResolver, bool?>(sourceMember => sourceMember.ReportOnlyMode));
        }
    }
}
