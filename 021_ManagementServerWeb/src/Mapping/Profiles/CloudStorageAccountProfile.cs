/*
 * Defines the AutoMapper rules that move cloud storage account data between the database entity,
 * the business model and the web view models. A database row becomes the business model, and the
 * business model is then shaped into view models for viewing, editing and other account pages.
 * Edit and create form models map back into the business model. Renamed members are matched
 * explicitly, and the rest are left to AutoMapper's matching by name.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Mapping.Actions;
using CloudStorageAccount = ManagementServer.Service.BLL.Models.CloudStorageAccount;

namespace ManagementServer.Web.Mapping.Profiles
{
    /// <summary>
    /// The maps take effect only once this profile is added to an AutoMapper configuration; the
    /// class holds no state of its own.
    /// </summary>
    public class CloudStorageAccountProfile : Profile
    {
        public CloudStorageAccountProfile()
        {
            // The read-only view renames several members, and RestrictBackupsToPrimaryStorage is
            // the negation of MultipleStorageEnabled, so an account with multiple storage enabled
            // shows as not restricted.
            CreateMap<CloudStorageAccount, ViewCloudStorageAccountViewModel>()
                .ForMember(destinationMember => destinationMember.QuotaType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.QuotaSetting))
                .ForMember(destinationMember => destinationMember.Group, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.GroupName))
                .ForMember(destinationMember => destinationMember.ComputedQuotaStatus, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ComputedQuotaStatus))
                .ForMember(destinationMember => destinationMember.Status, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AccountStatus))
                .ForMember(destinationMember => destinationMember.License, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LicenseStatus))
                .ForMember(destinationMember => destinationMember.AllowDataAccessUsingMasterKey, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.MasterKeyAccess))
                .ForMember(destinationMember => destinationMember.PrimaryStorage, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.PrimaryStoragePath))
                .ForMember(destinationMember => destinationMember.RestrictBackupsToPrimaryStorage, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.MultipleStorageEnabled))
                .ForMember(destinationMember => destinationMember.UserDataDirectoryName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UserDataDirectory));

            // Maps made without ForMember fill only the destination members whose names match
            // source members.
            CreateMap<CloudStorageAccount, EnterPasswordCloudStorageAccountViewModel>();

            // MaximumNumberOfComputers is NumberOfComputers only when MultipleComputersAllowed
            // equals true; false or a null value gives 1. For example, NumberOfComputers 5 with
            // MultipleComputersAllowed false is shown as 1.
            CreateMap<CloudStorageAccount, EditCloudStorageAccountViewModel>()
                .ForMember(destinationMember => destinationMember.MaximumNumberOfComputers, memberOptions => memberOptions.MapFrom(x => x.MultipleComputersAllowed == true ? x.NumberOfComputers : (short)1))
                .ForMember(destinationMember => destinationMember.Status, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AccountStatus))
                .ForMember(destinationMember => destinationMember.License, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LicenseStatus))
                .ForMember(destinationMember => destinationMember.Group, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.GroupName))
                .ForMember(destinationMember => destinationMember.AllowDataAccessUsingMasterKey, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.MasterKeyAccess))
                .ForMember(destinationMember => destinationMember.RestrictBackupsToPrimaryStorage, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.MultipleStorageEnabled))
                .ForMember(destinationMember => destinationMember.UserDataDirectoryName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UserDataDirectory));

            // This reverses the edit map, so the two must stay in step. MultipleComputersAllowed
            // is derived from the count: 3 gives true and 1 gives false. A stored 5 that was shown
            // as 1 is saved back as 1. Negating RestrictBackupsToPrimaryStorage again restores
            // MultipleStorageEnabled.
            CreateMap<EditCloudStorageAccountViewModel, CloudStorageAccount>()
                .ForMember(destinationMember => destinationMember.NumberOfComputers, memberOptions => memberOptions.MapFrom(x => x.MaximumNumberOfComputers))
                .ForMember(destinationMember => destinationMember.MultipleComputersAllowed, memberOptions => memberOptions.MapFrom(x => x.MaximumNumberOfComputers > 1))
                .ForMember(destinationMember => destinationMember.AccountStatus, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Status))
                .ForMember(destinationMember => destinationMember.LicenseStatus, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.License))
                .ForMember(destinationMember => destinationMember.MasterKeyAccess, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AllowDataAccessUsingMasterKey))
                .ForMember(destinationMember => destinationMember.MultipleStorageEnabled, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.RestrictBackupsToPrimaryStorage))
                .ForMember(destinationMember => destinationMember.UserDataDirectory, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UserDataDirectoryName));

            // These page models copy same-named members only.
            CreateMap<CloudStorageAccount, ChangeCloudStorageAccountPasswordViewModel>();
            CreateMap<CloudStorageAccount, ChangeCloudStorageAccountLicenseKeyViewModel>();
            CreateMap<CloudStorageAccount, CloudStorageAccountComputersViewModel>();
            CreateMap<CloudStorageAccount, DeleteCloudStorageAccountViewModel>();

            // Only same-named members are copied from the create and registration forms; members
            // the forms lack keep whatever the new business model gives them.
            CreateMap<CreateCloudStorageAccountViewModel, CloudStorageAccount>();
            CreateMap<Web.Common.Models.Users.UserRegistrationAndCreateCloudStorageAccountViewModel, CloudStorageAccount>();

            // CpuUtilizationPercent is set to 100 whatever the row holds. Used space and the
            // backup client license expiry are renamed. SetStorageServerUserExistsAction runs only
            // after all member mapping is done, so it sees the filled-in model.
            CreateMap<Database.Model.cloud_storage_account, CloudStorageAccount>()
                .ForMember(destinationMember => destinationMember.CpuUtilizationPercent, memberOptions => memberOptions.MapFrom(sourceMember => 100))
                .ForMember(destinationMember => destinationMember.UsedBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedSpaceInBytes))
                .ForMember(destinationMember => destinationMember.ExpirationDate, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupClientLicenseExpirationDate))
                .AfterMap<SetStorageServerUserExistsAction>();

            // Maps each computer of an account to the web model type of the same name in a
            // different namespace, member by member by name.
            CreateMap<CloudStorageAccountComputer, Web.Common.Models.CloudStorageAccountComputers.CloudStorageAccountComputer>();
        }
    }
}
