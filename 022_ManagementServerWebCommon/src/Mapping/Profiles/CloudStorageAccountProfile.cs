/*
 * Registers AutoMapper maps that carry cloud storage account data between the service-layer model,
 * the database rows and the web models, in both directions for the generic account row. Members
 * with matching names copy by AutoMapper's naming convention; the ForMember rules rename members,
 * invert flags, skip members or take precomputed values. Requests for the ICloudStorageAccount
 * interface are redirected to a concrete web model with As, so those maps rely on the concrete
 * maps registered here. Two maps run after-map actions once their members are set. The alias below
 * makes the bare AmazonS3CompatibleCloudStorageAccount mean the web model, so the database type is
 * always written with its namespace.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Mapping.Resolvers;
using ManagementServer.Service.BLL.Helpers;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Web.Common.Mapping.Actions;
using ManagementServer.Web.Common.Mapping.Resolvers;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using AmazonS3CompatibleCloudStorageAccount = ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    /// <summary>
    /// AutoMapper profile that holds only map definitions and no state of its own. It does its work
    /// when a mapper configuration that includes it is built, and each map is then shared by every
    /// mapping call made through that configuration.
    /// </summary>
    public class CloudStorageAccountProfile : Profile
    {
        /// <summary>
        /// Each CreateMap call registers one source-to-destination pair. Members not named in a
        /// ForMember rule are paired by identical name, so renaming a property on either side drops
        /// it from the convention match. In the first map, PrimaryStorageId, GroupId, Password and
        /// CpuUtilizationPercent are ignored. A new row keeps their defaults, and mapping onto an
        /// existing row leaves them as they were. ObnoLor to row stores
        /// RestrictDataToPrimaryStorage as the negation of MultipleStorageEnabled: true becomes
        /// false there, and the reverse map negates it back to true.
        /// </summary>
        public CloudStorageAccountProfile()
        {
            // C1, T, RUD
            CreateMap<Service.BLL.Models.CloudStorageAccount, Database.Model.cloud_storage_account>()
                .ForMember(destinationMember => destinationMember.PrimaryStorageId, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.GroupId, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.Password, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.CpuUtilizationPercent, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.NearQuotaPercent, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputedNearQuotaPercent))
                .ForMember(destinationMember => destinationMember.OverQuotaPercent, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputedOverQuotaPercent))
                .ForMember(destinationMember => destinationMember.UsedSpaceInBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedBytes))
                .ForMember(destinationMember => destinationMember.BackupClientLicenseExpirationDate, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ExpirationDate))
                ;

            // C1, T, RUD
            CreateMap<Database.Model.AmazonS3CompatibleCloudStorageAccount, ICloudStorageAccount>()
                .As(typeof(AmazonS3CompatibleCloudStorageAccount));

            // C1, T, RUD
            CreateMap<ObnoLorCloudStorageAccount, Database.Model.cloud_storage_account>()
                .ForMember(destinationMember => destinationMember.Exists, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.StorageServerUserExists))
                .ForMember(destinationMember => destinationMember.UsedSpaceInBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedBytes))
                .ForMember(destinationMember => destinationMember.QuotaInBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.QuotaBytes))
                .ForMember(destinationMember => destinationMember.MaximumNumberOfComputers, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.NumberOfComputers))
                .ForMember(destinationMember => destinationMember.BackupClientLicenseExpirationDate, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ExpirationDate))
                .ForMember(destinationMember => destinationMember.DataDirectory, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UserDataDirectory))
                .ForMember(destinationMember => destinationMember.RestrictDataToPrimaryStorage, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.MultipleStorageEnabled))
                .ForMember(destinationMember => destinationMember.DataCanBeRestoredUsingMasterDecryptionKey, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.MasterKeyAccess))
                ;

            // A database row requested as ICloudStorageAccount is built as a
            // ObnoLorCloudStorageAccount. The member rules and computed values therefore come from
            // the concrete map that follows, and this line does nothing without it.
            CreateMap<cloud_storage_account, ICloudStorageAccount>()
                .As<ObnoLorCloudStorageAccount>();

            // Builds the web model from a database row. Quota, used space, expiration and
            // directory fields are renamed, and MultipleStorageEnabled is the negated restriction
            // flag. FreeBytes and QuotaPercent are not stored in the row;
            // CloudStorageAccountValueCalculator derives them from QuotaInBytes and
            // UsedSpaceInBytes. DaysUntilExpiration comes from its resolver. The after-map action
            // runs only after all these members are set, so it reads the mapped values. It is also
            // reached through the interface map above. By contrast, the service-model map below
            // takes the Computed values the service model already holds, so it does not
            // recalculate them.
            CreateMap<cloud_storage_account, ObnoLorCloudStorageAccount>()
                .ForMember(destinationMember => destinationMember.DaysUntilExpiration, memberOptions => memberOptions.MapFrom<DaysUntilExpirationResolver>())
                .ForMember(destinationMember => destinationMember.ExpirationDate, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupClientLicenseExpirationDate))
                .ForMember(destinationMember => destinationMember.FreeBytes, memberOptions => memberOptions.MapFrom(sourceMember => CloudStorageAccountValueCalculator.CalculateFreeSpace(sourceMember.QuotaInBytes, sourceMember.UsedSpaceInBytes)))
                .ForMember(destinationMember => destinationMember.MasterKeyAccess, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DataCanBeRestoredUsingMasterDecryptionKey))
                .ForMember(destinationMember => destinationMember.MultipleStorageEnabled, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.RestrictDataToPrimaryStorage))
                .ForMember(destinationMember => destinationMember.NumberOfComputers, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.MaximumNumberOfComputers))
                .ForMember(destinationMember => destinationMember.QuotaBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.QuotaInBytes))
                .ForMember(destinationMember => destinationMember.QuotaPercent, memberOptions => memberOptions.MapFrom(sourceMember => CloudStorageAccountValueCalculator.CalculatePercentOfQuota(sourceMember.UsedSpaceInBytes, sourceMember.QuotaInBytes)))
                .ForMember(destinationMember => destinationMember.StorageServerUserExists, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Exists))
                .ForMember(destinationMember => destinationMember.UsedBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedSpaceInBytes))
                .ForMember(destinationMember => destinationMember.UserDataDirectory, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DataDirectory))
                .AfterMap<SetCloudStorageAccountComputedValuesAfterMapAction>()
                ;

            // R
            CreateMap<Service.BLL.Models.CloudStorageAccount, ObnoLorCloudStorageAccount>()
                .ForMember(destinationMember => destinationMember.AtQuotaAction, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputedAtQuotaAction))
                .ForMember(destinationMember => destinationMember.FreeBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputedFreeBytes))
                .ForMember(destinationMember => destinationMember.NearQuotaAction, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputedNearQuotaAction))
                .ForMember(destinationMember => destinationMember.NearQuotaPercent, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputedNearQuotaPercent))
                .ForMember(destinationMember => destinationMember.OverQuotaAction, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputedOverQuotaAction))
                .ForMember(destinationMember => destinationMember.OverQuotaPercent, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputedOverQuotaPercent))
                .ForMember(destinationMember => destinationMember.QuotaBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputedQuotaBytes))
                .ForMember(destinationMember => destinationMember.QuotaPercent, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputedQuotaPercent))
                .ForMember(destinationMember => destinationMember.QuotaStatus, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputedQuotaStatus))
                .ForMember(destinationMember => destinationMember.RestoreWindowType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.RestoreWindowType))
                .ForMember(destinationMember => destinationMember.AccountStatus, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AccountStatus))
                .ForMember(destinationMember => destinationMember.LicenseStatus, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LicenseStatus))
                .ForMember(destinationMember => destinationMember.QuotaSetting, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.QuotaSetting))
                ;

            // C2, RUD
            CreateMap<CreateAmazonS3CompatibleCloudStorageAccountRequest, Database.Model.AmazonS3CompatibleCloudStorageAccount>()
                .ForMember(destinationMember => destinationMember.EncryptionKey, memberOptions => memberOptions.ConvertUsing(new DecryptedStringResolver(), sourceMember => sourceMember.EncryptionKey))
                .ForMember(destinationMember => destinationMember.AmazonS3CompatibleStorageServerId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.StorageServerId))
                .AfterMap<SetBackupClientLicenseKeyExpirationDateAndQuotaAfterMapAction>()
                ;

            // Turns an S3-compatible web model into its database row; the create-request map above
            // works the same way. EncryptionKey passes through DecryptedStringResolver as a value
            // converter rather than being copied, and StorageServerId is renamed to
            // AmazonS3CompatibleStorageServerId. Only this map also copies ExpirationDate into
            // BackupClientLicenseExpirationDate. Its after-map action runs once those members are
            // set, so it sees the copied date. Because of the alias, the source here is the web
            // model and the destination is the database type.
            CreateMap<AmazonS3CompatibleCloudStorageAccount, Database.Model.AmazonS3CompatibleCloudStorageAccount>()
                .ForMember(destinationMember => destinationMember.EncryptionKey, memberOptions => memberOptions.ConvertUsing(new DecryptedStringResolver(), sourceMember => sourceMember.EncryptionKey))
                .ForMember(destinationMember => destinationMember.AmazonS3CompatibleStorageServerId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.StorageServerId))
                .ForMember(destinationMember => destinationMember.BackupClientLicenseExpirationDate, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ExpirationDate))
                .AfterMap<SetBackupClientLicenseKeyExpirationDateAndQuotaAfterMapAction>()
                ;
        }
    }
}
