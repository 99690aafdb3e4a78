/*
 * Converts agent records between three shapes: the web model, the business-layer Agent, and the
 * database agent entity. One profile registers four one-way maps: web model to Agent, entity to
 * Agent, Agent to web model, and web model to entity. Destination members not named in a map are
 * filled by AutoMapper's same-name convention. Members marked Ignore are skipped and keep whatever
 * value the destination object already holds. Only the map into the entity has post-processing,
 * which gives timestamps a value when they are still unset.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using AgentModel = ManagementServer.Web.Common.Models.Agent;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    /// <summary>
    /// Maps are registered when AutoMapper builds its configuration from this profile, and the
    /// order of the CreateMap calls does not matter. Each map works in one direction only, so
    /// adding a property to any of the three types may also need a matching line in the reverse
    /// map.
    /// </summary>
    public class AgentProfile : Profile
    {
        /// <summary>
        /// Every ForMember here either renames a member (MapFrom) or leaves it out (Ignore).
        /// Ignored members also drop out of AutoMapper's unmapped-member check, so ignoring a
        /// member hides it from that check as well as from the copy.
        /// </summary>
        public AgentProfile()
        {
            // Web model to Agent. Only OperatingSystemVersion is carried over, from OSVersion; the
            // other operating-system fields and BackupClientOemId, BackupClientXspAccount,
            // DeviceSettingsAreReadOnly and IsNsServiceAvailable are skipped. Timestamps,
            // LatestNote and every Supports* flag are skipped too. On a newly created Agent these
            // keep their default values, and on an existing Agent passed to Map they keep their
            // current values. The three renames pair LastBackupDate, LastBackupStatus and
            // Connected with the Agent's LastReportedBackupJob* and IsConnected names.
            CreateMap<AgentModel, Agent>()
                .ForMember(destinationMember => destinationMember.CreationDate, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.LastModified, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.LastReportedJobHistoryDate, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.LastReportedBackupJobDate, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastBackupDate))
                .ForMember(destinationMember => destinationMember.LastReportedBackupJobStatus, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastBackupStatus))
                .ForMember(destinationMember => destinationMember.IsNsServiceAvailable, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.IsConnected, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Connected))
                .ForMember(destinationMember => destinationMember.LatestNote, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.OperatingSystemPlatformId, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.OperatingSystemName, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.OperatingSystemEdition, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.OperatingSystemServicePack, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.OperatingSystemArchitecture, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.OperatingSystemVersion, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OSVersion))
                .ForMember(destinationMember => destinationMember.BackupClientOemId, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.BackupClientXspAccount, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.DeviceSettingsAreReadOnly, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsTestCredentials, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsTestEmailSettings, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsClientJobSynchronization, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsBackupRestoreEmptyFoldersSetting, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsNetworkCredentials, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsMaximumRuntime, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsAddXspDevice, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsAddNetworkDevice, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsGetDevices, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsUpdateBackupClientLicense, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsRestartNsService, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsDiskAndPartitionBackup, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsVirtualMachineBackupAndRestore, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.IsVirtualizationSupported, memberOptions => memberOptions.Ignore());

            // Entity to Agent. All six operating-system columns are renamed from their OS* prefix,
            // and BackupClientXSPAccount is mapped despite its different capitalization.
            // CreationDate, LastModified, IsNsServiceAvailable, BackupClientOemId and the other
            // same-named members come across by convention. The Supports* flags and
            // IsVirtualizationSupported are skipped here as in the web map, so neither source
            // fills them. LatestNote is skipped as well.
            CreateMap<Database.Model.agent, Agent>()
                .ForMember(destinationMember => destinationMember.LatestNote, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.OperatingSystemPlatformId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OSPlatformId))
                .ForMember(destinationMember => destinationMember.OperatingSystemName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OSName))
                .ForMember(destinationMember => destinationMember.OperatingSystemEdition, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OSEdition))
                .ForMember(destinationMember => destinationMember.OperatingSystemServicePack, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OSServicePack))
                .ForMember(destinationMember => destinationMember.OperatingSystemArchitecture, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OSArchitecture))
                .ForMember(destinationMember => destinationMember.OperatingSystemVersion, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OSVersion))
                .ForMember(destinationMember => destinationMember.BackupClientXspAccount, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupClientXSPAccount))
                .ForMember(destinationMember => destinationMember.SupportsTestCredentials, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsTestEmailSettings, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsClientJobSynchronization, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsBackupRestoreEmptyFoldersSetting, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsNetworkCredentials, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsMaximumRuntime, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsAddXspDevice, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsAddNetworkDevice, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsGetDevices, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsUpdateBackupClientLicense, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsRestartNsService, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsDiskAndPartitionBackup, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.SupportsVirtualMachineBackupAndRestore, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.IsVirtualizationSupported, memberOptions => memberOptions.Ignore());

            // Agent to web model, the reverse of the first map. The renames mirror it: IsConnected
            // becomes Connected, the LastReportedBackupJob status and date become LastBackup*, and
            // OperatingSystemVersion becomes OSVersion. LastBackupSizeInBytes and
            // LastBackupDurationInSeconds are skipped even though the entity map writes them. The
            // navigation-style members Group, JobHistories, Notes and Devices are skipped, along
            // with CanViewRunningJobStatus. A web model produced here carries none of them unless
            // they are set afterwards.
            CreateMap<Agent, AgentModel>()
                .ForMember(destinationMember => destinationMember.Connected, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.IsConnected))
                .ForMember(destinationMember => destinationMember.LastBackupStatus, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastReportedBackupJobStatus))
                .ForMember(destinationMember => destinationMember.LastBackupDate, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastReportedBackupJobDate))
                .ForMember(destinationMember => destinationMember.LastBackupSizeInBytes, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.LastBackupDurationInSeconds, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.Group, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.JobHistories, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.CanViewRunningJobStatus, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.Notes, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.Devices, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.OSVersion, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OperatingSystemVersion));

            // Web model to entity. Every agent_* collection, actions, and the OS and backup-client
            // columns are skipped, so mapping onto a loaded entity leaves those values as they
            // are. JobHistories is copied into job_history element by element, using whatever map
            // the configuration holds for the element types. Size and duration go into the
            // LastReportedBackupJob* columns, while LastReportedBackupJobNumberOfFiles is skipped.
            // CreationDate is skipped, so the AfterMap below is the only place it gets a value.
            CreateMap<AgentModel, Database.Model.agent>()
                .ForMember(destinationMember => destinationMember.CreationDate, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.LastModified, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.LastReportedJobHistoryDate, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.LastReportedBackupJobDate, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastBackupDate))
                .ForMember(destinationMember => destinationMember.LastReportedBackupJobStatus, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastBackupStatus))
                .ForMember(destinationMember => destinationMember.OSPlatformId, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.OSName, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.OSEdition, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.OSServicePack, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.OSArchitecture, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.BackupClientOemId, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.BackupClientXSPAccount, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.DeviceSettingsAreReadOnly, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.actions, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.agent_amazons3_devices, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.agent_ftp_devices, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.agent_network_devices, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.agent_notes, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.agent_policies, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.agent_system_devices, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.agent_xsp_devices, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.job_history, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.JobHistories))
                .ForMember(destinationMember => destinationMember.IsConnected, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Connected))
                .ForMember(destinationMember => destinationMember.LastReportedBackupJobSizeInBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastBackupSizeInBytes))
                .ForMember(destinationMember => destinationMember.LastReportedBackupJobDurationInSeconds, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastBackupDurationInSeconds))
                .ForMember(destinationMember => destinationMember.LastReportedBackupJobNumberOfFiles, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.IsNsServiceAvailable, memberOptions => memberOptions.Ignore())
                .AfterMap((x, y) =>
                    {
                        // AfterMap runs after all member mapping. Here x is the web model and y is
                        // the entity. CreationDate is never mapped, so a new entity created by
                        // AutoMapper still holds default(DateTime), which equals
                        // DateTime.MinValue. An entity loaded and passed in as the destination
                        // keeps its stored creation time, because the check below does not fire.
                        if (y.CreationDate == System.DateTime.MinValue)
                        {
                            // Stamps the first save with the current UTC time. For example,
                            // mapping a new web model into a new entity leaves CreationDate at
                            // MinValue, so this line sets it to now. Mapping the same model onto
                            // an entity whose CreationDate is already set keeps the earlier value
                            // unchanged. Local time is not used here, so other code comparing
                            // against CreationDate should use UTC as well.
                            y.CreationDate = System.DateTime.UtcNow;
                        }

                        // LastActivityDate has no ForMember line, so it is filled by the same-name
                        // convention when the web model has a matching member. If that leaves the
                        // default, for instance a source date that was never set, the value is
                        // MinValue and is replaced below. This is unlike CreationDate, where the
                        // check only covers the ignored case.
                        if (y.LastActivityDate == System.DateTime.MinValue)
                        {
                            // Uses the same UTC clock as the CreationDate line. When both dates
                            // are unset on one call, the two may differ by the short time between
                            // the two UtcNow reads, so code should not expect them to be exactly
                            // equal. Nothing here stops a later mapping from setting
                            // LastActivityDate back to MinValue, because the check runs again on
                            // every map and replaces it once more.
                            y.LastActivityDate = System.DateTime.UtcNow;
                        }
                    });
        }
    }
}
