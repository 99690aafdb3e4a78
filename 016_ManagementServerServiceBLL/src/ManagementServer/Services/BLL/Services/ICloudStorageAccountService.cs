/*
 * Declares the contract for managing cloud storage accounts and their computers. It mixes database
 * entities (aliased cloudStorageAccountDatabaseModel) with business-layer models (aliased
 * cloudStorageAccount and cloudStorageAccountComputer), so each signature shows which layer it
 * expects. The two account-list queries return IQueryable, letting callers add filters before the
 * query runs. Single lookups take a user name plus a numeric id, and separate methods map an id
 * back to its user name.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;

using ManagementServer.Database.Model;
using ManagementServer.LicenseServerClient.LicenseServer.Web.Models;
using ManagementServer.LicenseServerClient.LicenseServerApi;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Models.CloudStorageAccounts;
using ManagementServer.Service.BLL.Models.CloudStorageAccounts.Xsp;
using ManagementServer.Service.BLL.Services;

using System.Linq;

using cloudStorageAccountDatabaseModel = ManagementServer.Database.Model.cloud_storage_account;
using cloudStorageAccount = ManagementServer.Service.BLL.Models.CloudStorageAccount;
using cloudStorageAccountComputer = ManagementServer.Service.BLL.Models.CloudStorageAccountComputer;
using agentAmazonS3CompatibleDevice = ManagementServer.Database.Model.AgentAmazonS3CompatibleDevice;

namespace ManagementServer.Services.BLL.Services
{
    public interface ICloudStorageAccountService
    {
        void AddCloudStorageAccount(cloudStorageAccount cloudStorageAccount, string userName);
        void ChangeLicenseKey(cloudStorageAccountDatabaseModel cloudStorageAccount, string backupClientLicenseKey);
        void ChangePassword(cloudStorageAccountDatabaseModel cloudStorageAccount, string newPassword);
        /// <summary>
        /// The compile-time type of the argument picks the overload: this one takes the fully
        /// qualified AmazonS3-compatible entity, the next the general account entity.
        /// </summary>
        void DeleteCloudStorageAccount(ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount amazonS3CompatibleCloudStorageAccount);
        void DeleteCloudStorageAccount(cloudStorageAccountDatabaseModel cloudStorageAccount);
        void DeleteCloudStorageAccountComputer(cloudStorageAccountComputer cloudStorageAccountComputer);
        /// <summary>
        /// Returns void, so any details reach the caller only through the passed model or through
        /// side effects.
        /// </summary>
        void GetAccountDetails(cloudStorageAccount cloudStorageAccount, bool includeComputers);
        IQueryable<cloudStorageAccountDatabaseModel> GetAllCloudStorageAccounts();
        /// <summary>
        /// refreshFromLicenseServer defaults to false, so callers that omit it never ask for a
        /// refresh.
        /// </summary>
        cloudStorageAccountDatabaseModel GetCloudStorageAccount(string userName, long cloudStorageAccountId, bool refreshFromLicenseServer = false);
        cloudStorageAccountComputer GetCloudStorageAccountComputer(string userName, long cloudStorageAccountComputerId);
        IQueryable<cloudStorageAccountDatabaseModel> GetCloudStorageAccounts(string userName);
        string GetUserNameForAmazonS3CompatibleCloudStorageAccount(long cloudStorageAccountId);
        string GetUserNameForCloudStorageAccount(long cloudStorageAccountId);
        string GetUserNameForCloudStorageAccountComputer(long cloudStorageAccountComputerId);
        bool IsUsernameUnique(string username);
        string SerializeDeviceData(cloudStorageAccount cloudStorageAccount, DeviceConnection deviceConnection);
        /// <summary>
        /// Unlike the next overload, this one takes the database entity and a License and returns a
        /// bool.
        /// </summary>
        bool UpdateCloudStorageAccount(cloudStorageAccountDatabaseModel cloudStorageAccount, License license);
        void UpdateCloudStorageAccount(ManagementServer.Service.BLL.User user, cloudStorageAccount update);
        bool ValidateUser(string username, long cloudStorageAccountId, string password);
    }
}
