/*
 * Registers two AutoMapper maps that turn a backup server user record into a cloud storage
 * account, one onto the database entity and one onto the business-layer model. Most members are
 * renamed, copied or converted inline, and the rest come from resolver and after-map types. Near,
 * at and over quota actions are derived by the same private helpers in both maps. These helpers
 * resolve the user's quota setting, and the group's setting where the user defers to it, into one
 * Common.QuotaAction through a shared string-to-enum table.
 */
using AutoMapper;

using ManagementServer.Service.BLL.Mapping.Actions;
using ManagementServer.Service.BLL.Mapping.Resolvers;
using ManagementServer.Service.BLL.Models;

using System;
using System.Collections.Generic;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    using BackupServerClient = ManagementServer.BackupServerClient.WebApplication.Models;

    /// <summary>
    /// AutoMapper runs this constructor when a configuration loads the profile, so both maps exist
    /// only after configuration is built; destination members not configured here fall back to
    /// AutoMapper's name matching.
    /// </summary>
    public class CloudStorageAccountProfile : Profile
    {
        /// <summary>
        /// Translates the backup server's quota action strings into the enum; the four keys are
        /// matched with the dictionary's default case-sensitive ordinal comparer, so any other
        /// spelling is not found. The table is static and never modified, so every mapping shares
        /// it.
        /// </summary>
        private static readonly Dictionary<string, Common.QuotaAction> BackupServerToManagementServerQuotaActionMap = new Dictionary<string, Common.QuotaAction>
        {
            { "NO-ACTION", Common.QuotaAction.NoAction },
            { "REPORT-WARNING", Common.QuotaAction.ReportWarning },
            { "WARNING-WINDOW", Common.QuotaAction.WarningWindow },
            { "DISABLE-BACKUP", Common.QuotaAction.DisableBackup },
        };

        public CloudStorageAccountProfile()
        {
            // Database map: UserId is ignored so the mapped entity keeps whatever key it already
            // has, and Exists is forced to true for every record that comes from the backup
            // server.
            CreateMap<BackupServerClient.User, Database.Model.cloud_storage_account>()
                .ForMember(destinationMember => destinationMember.UserId,
                           memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.Exists,
                           memberOptions => memberOptions.MapFrom(sourceMember => true))
                .ForMember(destinationMember => destinationMember.Password,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.HashedPassword))
                .ForMember(destinationMember => destinationMember.GroupName,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Group.Name))
                .ForMember(destinationMember => destinationMember.LastBackupDate,
                           memberOptions => memberOptions.MapFrom((sourceMember, destinationMember) =>
                           {
                               // LastBackupDate arrives as a nullable offset-aware value and is
                               // stored as a nullable UTC DateTime.
                               var localTime = sourceMember.LastBackupDate;

                               // Converts to UTC rather than dropping the offset, e.g. 10:00 at
                               // +02:00 becomes 08:00; a missing date stays null instead of
                               // becoming DateTime.MinValue.
                               return localTime.HasValue ? (DateTime?)localTime.Value.UtcDateTime : (DateTime?)null;
                           }))
                .ForMember(destinationMember => destinationMember.QuotaInBytes,
                           memberOptions => memberOptions.MapFrom<QuotaBytesResolver>())
                .ForMember(destinationMember => destinationMember.UsedSpaceInBytes,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedDiskBytes))
                .ForMember(destinationMember => destinationMember.MaximumNumberOfComputers,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.NumComputers))
                .ForMember(destinationMember => destinationMember.MultipleComputersAllowed,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.MultCompAllowed))
                .ForMember(destinationMember => destinationMember.RestrictDataToPrimaryStorage,
                           memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.MultStorageEnabled))
                .ForMember(destinationMember => destinationMember.PrimaryStoragePath,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Storage.Path))
                .ForMember(destinationMember => destinationMember.DataDirectory,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UserDataDir))
                .ForMember(destinationMember => destinationMember.LicenseStatus,
                           memberOptions => memberOptions.MapFrom<LicenseStatusResolver>())
                .ForMember(destinationMember => destinationMember.AccountStatus,
                           memberOptions => memberOptions.MapFrom<AccountStatusResolver>())
                .ForMember(destinationMember => destinationMember.RestoreWindowType,
                           memberOptions => memberOptions.MapFrom<RestoreWindowTypeResolver>())
                .ForMember(destinationMember => destinationMember.RestoreWindowLength,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.PrevRestoreWindowLen))
                .ForMember(destinationMember => destinationMember.QuotaSetting,
                           memberOptions => memberOptions.MapFrom<QuotaSettingResolver>())
                .ForMember(destinationMember => destinationMember.NearQuotaPercent,
                           memberOptions => memberOptions.MapFrom(sourceMember => Helpers.CloudStorageAccountValueCalculator.GetNearQuotaPercent(sourceMember)))
                .ForMember(destinationMember => destinationMember.NearQuotaAction,
                           memberOptions => memberOptions.MapFrom(sourceMember => GetNearQuotaAction(sourceMember)))
                .ForMember(destinationMember => destinationMember.AtQuotaAction,
                           memberOptions => memberOptions.MapFrom(sourceMember => GetAtQuotaAction(sourceMember)))
                .ForMember(destinationMember => destinationMember.OverQuotaPercent,
                           memberOptions => memberOptions.MapFrom(sourceMember => Helpers.CloudStorageAccountValueCalculator.GetOverQuotaPercent(sourceMember)))
                .ForMember(destinationMember => destinationMember.OverQuotaAction,
                           memberOptions => memberOptions.MapFrom(sourceMember => GetOverQuotaAction(sourceMember)))
                .ForMember(destinationMember => destinationMember.DataCanBeRestoredUsingMasterDecryptionKey,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.MasterKeyAccess))
                .ForMember(destinationMember => destinationMember.QuotaStatus,
                           memberOptions => memberOptions.MapFrom<QuotaStatusResolver>())
                .ForMember(destinationMember => destinationMember.BackupClientLicenseExpirationDate,
                           memberOptions => memberOptions.MapFrom<BackupClientLicenseExpirationDateResolver>())
                .ForMember(destinationMember => destinationMember.CpuUtilizationPercent,
                           memberOptions => memberOptions.MapFrom(sourceMember => 100));

            // Business-model map: unlike the database map it keeps the raw quota actions through
            // resolvers and also fills the Computed* members with effective values, so both the
            // user's own choice and the result are visible. MultipleStorageEnabled is copied
            // without inversion here.
            CreateMap<BackupServerClient.User, CloudStorageAccount>()
                .ForMember(destinationMember => destinationMember.Password,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.HashedPassword))
                .ForMember(destinationMember => destinationMember.GroupName,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Group.Name))
                .ForMember(destinationMember => destinationMember.CpuUtilizationPercent,
                           memberOptions => memberOptions.MapFrom(sourceMember => 100))
                .ForMember(destinationMember => destinationMember.LastBackupDate,
                           memberOptions => memberOptions.MapFrom((sourceMember, destinationMember) =>
                           {
                               // Same UTC conversion as in the database map; keep the two in step
                               // if either changes.
                               var localTime = sourceMember.LastBackupDate;

                               return localTime.HasValue ? (DateTime?)localTime.Value.UtcDateTime : (DateTime?)null;
                           }))
                .ForMember(destinationMember => destinationMember.QuotaInMegabytes,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.QuotaMegs))
                .ForMember(destinationMember => destinationMember.ComputedQuotaBytes,
                           memberOptions => memberOptions.MapFrom<QuotaBytesResolver>())
                .ForMember(destinationMember => destinationMember.UsedBytes,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedDiskBytes))
                .ForMember(destinationMember => destinationMember.NumberOfComputers,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.NumComputers))
                .ForMember(destinationMember => destinationMember.MultipleComputersAllowed,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.MultCompAllowed))
                .ForMember(destinationMember => destinationMember.MultipleStorageEnabled,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.MultStorageEnabled))
                .ForMember(destinationMember => destinationMember.PrimaryStoragePath,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Storage.Path))
                .ForMember(destinationMember => destinationMember.UserDataDirectory,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UserDataDir))
                .ForMember(destinationMember => destinationMember.LicenseStatus,
                           memberOptions => memberOptions.MapFrom<LicenseStatusResolver>())
                .ForMember(destinationMember => destinationMember.AccountStatus,
                           memberOptions => memberOptions.MapFrom<AccountStatusResolver>())
                .ForMember(destinationMember => destinationMember.RestoreWindowType,
                           memberOptions => memberOptions.MapFrom<RestoreWindowTypeResolver>())
                .ForMember(destinationMember => destinationMember.RestoreWindowLength,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.PrevRestoreWindowLen))
                .ForMember(destinationMember => destinationMember.QuotaSetting,
                           memberOptions => memberOptions.MapFrom<QuotaSettingResolver>())
                .ForMember(destinationMember => destinationMember.NearQuotaAction,
                           memberOptions => memberOptions.MapFrom<NearQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.AtQuotaAction,
                           memberOptions => memberOptions.MapFrom<AtQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.OverQuotaAction,
                           memberOptions => memberOptions.MapFrom<OverQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.ComputedNearQuotaPercent,
                           memberOptions => memberOptions.MapFrom(sourceMember => Helpers.CloudStorageAccountValueCalculator.GetNearQuotaPercent(sourceMember)))
                .ForMember(destinationMember => destinationMember.ComputedNearQuotaAction,
                           memberOptions => memberOptions.MapFrom(sourceMember => GetNearQuotaAction(sourceMember)))
                .ForMember(destinationMember => destinationMember.ComputedAtQuotaAction,
                           memberOptions => memberOptions.MapFrom(sourceMember => GetAtQuotaAction(sourceMember)))
                .ForMember(destinationMember => destinationMember.ComputedOverQuotaPercent,
                           memberOptions => memberOptions.MapFrom(sourceMember => Helpers.CloudStorageAccountValueCalculator.GetOverQuotaPercent(sourceMember)))
                .ForMember(destinationMember => destinationMember.ComputedOverQuotaAction,
                           memberOptions => memberOptions.MapFrom(sourceMember => GetOverQuotaAction(sourceMember)))
                .ForMember(destinationMember => destinationMember.ComputedQuotaStatus,
                           memberOptions => memberOptions.MapFrom<QuotaStatusResolver>())
                .ForMember(destinationMember => destinationMember.ExpirationDate,
                           memberOptions => memberOptions.MapFrom<BackupClientLicenseExpirationDateResolver>())
                .AfterMap<SetCloudStorageAccountComputedValuesAction>();
        }

        /// <summary>
        /// Each of the three wrappers reads user.Group before GetQuotaAction switches on anything,
        /// so Group must be non-null even when the user's setting is NO-QUOTA. Note the argument
        /// order: the group action comes before the user action.
        /// </summary>
        private static Common.QuotaAction GetOverQuotaAction(BackupServerClient.User user) => GetQuotaAction(user.QuotaSetting, user.Group.QuotaSetting, user.Group.OverQuotaAction, user.OverQuotaAction);

        private static Common.QuotaAction GetAtQuotaAction(BackupServerClient.User user) => GetQuotaAction(user.QuotaSetting, user.Group.QuotaSetting, user.Group.AtQuotaAction, user.AtQuotaAction);

        private static Common.QuotaAction GetNearQuotaAction(BackupServerClient.User user) => GetQuotaAction(user.QuotaSetting, user.Group.QuotaSetting, user.Group.NearQuotaAction, user.NearQuotaAction);

        /// <summary>
        /// Resolves the effective action in up to two levels. The user setting is checked first,
        /// and only GROUP-OPT looks at the group. For example, user "GROUP-OPT", group "ON" and
        /// group action "WARNING-WINDOW" give WarningWindow and the user's own action is ignored.
        /// User "CUSTOM-OPT" with user action "DISABLE-BACKUP" gives DisableBackup whatever the
        /// group says.
        /// </summary>
        private static Common.QuotaAction GetQuotaAction(
            string userQuotaSetting,
            string groupQuotaSetting,
            string groupQuotaAction,
            string userQuotaAction)
        {
            switch (userQuotaSetting)
            {
                // An account without a quota never triggers an action, and neither action string
                // is looked up.
                case "NO-QUOTA":
                    return Common.QuotaAction.NoAction;

                // The user defers to the group, so the group's own quota switch decides whether
                // its action applies.
                case "GROUP-OPT":
                    switch (groupQuotaSetting)
                    {
                        // A group with quotas off yields NoAction even if it has an action string
                        // configured.
                        case "OFF":
                            return Common.QuotaAction.NoAction;

                        case "ON":
                            // The indexer throws KeyNotFoundException for a string outside the
                            // four table keys and ArgumentNullException for a null one, so
                            // unexpected group actions fail the mapping instead of defaulting.
                            return BackupServerToManagementServerQuotaActionMap[groupQuotaAction];

                        default:
                            // Any group setting other than OFF or ON, including null, ends here
                            // and aborts the mapping.
                            throw new System.NotImplementedException($"GroupQuotaSetting: {groupQuotaSetting}");
                    }

                case "CUSTOM-OPT":
                    // A custom setting uses the user's own action string; the same lookup rules
                    // apply, so an unknown or null value throws.
                    return BackupServerToManagementServerQuotaActionMap[userQuotaAction];

                default:
                    // A null or unrecognised user quota setting throws, so a new setting added on
                    // the backup server needs a case here before such users can be mapped.
                    throw new System.NotImplementedException($"QuotaSetting: {userQuotaSetting}");
            }
        }
    }
}
