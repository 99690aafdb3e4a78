/*
 * Manages backup accounts that live in two places: a user record on a remote backup server,
 * reached through an OData client, and a cloud_storage_account row in the management-server
 * database. Most public methods first load a storage server record and build a new
 * BackupServerClient from its Url and ApiKey. They then read or change the remote user or its
 * computer accounts, and where needed update the local row through the context or
 * CloudStorageAccountRepository. Account creation and the license refresh in
 * UpdateCloudStorageAccount work out the remote quota, computer count and enabled state from the
 * storage server defaults and a backup-client license from ILicenseService. Three private helpers
 * turn the shared enums into the status strings the backup server stores, and the refresh compares
 * against those same strings.
 */
using AutoMapper;
using ManagementServer.BackupServerClient;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Extensions;
using ManagementServer.Service.BLL.Helpers;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Models.CloudStorageAccounts;
using ManagementServer.Service.BLL.Models.CloudStorageAccounts.DeviceData;
using ManagementServer.Service.BLL.Models.CloudStorageAccounts.Xsp;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using Microsoft.AspNet.OData.Query;
using Microsoft.Extensions.Logging;
using Microsoft.OData.Client;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Runtime.InteropServices;
using ManagementServer.LicenseServerClient.LicenseServer.Web.Models;
using Humanizer;
using Omu.ValueInjecter;
using ManagementServer.Service.BLL.Mapping.Injections;
using User = ManagementServer.BackupServerClient.WebApplication.Models.User;
using AccountStatus = ManagementServer.Common.AccountStatus;
using LicenseStatus = ManagementServer.Common.LicenseStatus;
using QuotaSetting = ManagementServer.Common.QuotaSetting;
using AmazonS3CompatibleCloudStorageAccount = ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount;
using Group = ManagementServer.BackupServerClient.WebApplication.Models.Group;

namespace ManagementServer.Services.BLL.Services
{
    /// <summary>
    /// No client is kept between calls, so nothing is shared across requests apart from the
    /// injected dependencies. Some methods use the storage server recorded on the account
    /// (GetStorageServer with an id), while others use the default one (GetStorageServer with no
    /// arguments).
    /// </summary>
    public class CloudStorageAccountService : ICloudStorageAccountService
    {
        readonly IMapper mapper;
        /// <summary>
        /// Used directly for users and cloud_storage_accounts next to the repositories, so
        /// SaveChanges here also commits anything the repositories have staged on the same context.
        /// </summary>
        readonly ManagementServerDatabase context;
        readonly CloudStorageAccountRepository cloudStorageAccountRepository;
        readonly IStorageServerRepository storageServerRepository;
        readonly ILicenseService licenseService;
        readonly IDateTimeProvider dateTimeProvider;
        readonly StorageServerGroupRepository storageServerGroupRepository;
        readonly UserRepository userRepository;
        readonly ILogger<CloudStorageAccountService> logger;

        public CloudStorageAccountService(
            ManagementServerDatabase context,
            IMapper mapper,
            CloudStorageAccountRepository cloudStorageAccountRepository,
            IStorageServerRepository storageServerRepository,
            ILicenseService licenseService,
            IDateTimeProvider dateTimeProvider,
            StorageServerGroupRepository storageServerGroupRepository,
            UserRepository userRepository,
            ILogger<CloudStorageAccountService> logger)
        {
            this.context = context;
            this.mapper = mapper;
            this.cloudStorageAccountRepository = cloudStorageAccountRepository;
            this.storageServerRepository = storageServerRepository;
            this.licenseService = licenseService;
            this.dateTimeProvider = dateTimeProvider;
            this.storageServerGroupRepository = storageServerGroupRepository;
            this.userRepository = userRepository;
            this.logger = logger;
        }

        public void AddCloudStorageAccount(CloudStorageAccount cloudStorageAccount, string userName)
        {
            // The default storage server is used because a new account has no StorageServerId yet;
            // it is assigned to the row further down.
            var storageServer = storageServerRepository.GetStorageServer();
            if (storageServer == null)
            {
                throw new Exception(ManagementServer.Service.BLL.Resources.Resource.TheStorageServerHasNotBeenConfiguredPleaseContactTheServerAdministrator);
            }

            // Single throws if the user name matches no row or more than one, so an unknown caller
            // fails before anything is created on the backup server.
            var managementServerUser = context.users.Single(u => u.UserName == userName);

            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            // Group
            var groupName = managementServerUser.StorageServerGroup;
            Group group = null;
            if (string.IsNullOrEmpty(groupName))
            {
                if (storageServer.CreateStorageServerGroupForEachUser)
                {
                    groupName = userName;
                    group = storageServerGroupRepository.CreateGroup(groupName);
                }
                else
                {
                    groupName = storageServer.Group;
                }
            }
            // A non-null group here means it was created just above, which skips the remote
            // lookup.
            if (group == null)
            {
                group = client.GetGroup(groupName);
            }
            if (group == null)
            {
                group = storageServerGroupRepository.CreateGroup(groupName);
            }

            // Storage
            var storage = client.GetStorage(storageServer.PrimaryStoragePath);
            if (storage == null)
            {
                throw new Exception(string.Format(ManagementServer.Service.BLL.Resources.Resource.TheStorageServerPrimaryStoragePathCouldNotBeFoundPleaseContactTheServerAdministrator, storageServer.PrimaryStoragePath));
            }

            // These start as the storage server defaults and are passed straight to the remote
            // user unless the license block below overrides quota and computer count.
            var quotaSetting = GetQuotaSetting(storageServer.QuotaSetting);
            var quotaInMegabytes = storageServer.QuotaInMegabytes;
            var accountStatus = GetAccountStatus(storageServer.AccountStatus);
            var atQuotaAction = QuotaActionHelper.GetQuotaAction(storageServer.AtQuotaAction);
            var licenseStatus = GetLicenseStatus(storageServer.LicenseStatus);
            var nearQuotaAction = QuotaActionHelper.GetQuotaAction(storageServer.NearQuotaAction);
            var overQuotaAction = QuotaActionHelper.GetQuotaAction(storageServer.OverQuotaAction);
            var restoreWindowType = RestoreWindowHelper.GetRestoreWindowType(storageServer.PreviousRestoreWindowType);
            var multipleComputersAllowed = storageServer.MultipleComputersAllowed;
            var numberOfComputers = storageServer.NumberOfComputers;

            // When a license key is required, the license sets the quota and the number of
            // computers. Unlike the refresh path, it does not set Enabled; that still comes from
            // the server default.
            if (storageServer.UserIsRequiredToEnterBackupClientLicenseKey)
            {
                var validatedWinLicense = licenseService.ValidateBackupClientLicense(cloudStorageAccount.BackupClientLicenseKey);
                // A negative quota in gigabytes means unlimited, so the setting becomes NO-QUOTA
                // and quotaInMegabytes keeps the server default.
                if (validatedWinLicense.StorageServerDataStorageQuotaGigabytes.Value < 0)
                {
                    quotaSetting = GetQuotaSetting(QuotaSetting.NoQuota);
                }
                else
                {
                    // Humanizer's ByteSize uses 1024 per unit, so 10 GB gives 10240 MB. The result
                    // is a double and is clamped to int.MaxValue (2147483647 MB, about 2,097,152
                    // GB) before the cast, because QuotaMegs holds an int.
                    var userCloudStorageQuotaInMegabytes = validatedWinLicense.StorageServerDataStorageQuotaGigabytes.Value.Gigabytes().Megabytes;
                    if (userCloudStorageQuotaInMegabytes >= int.MaxValue)
                    {
                        quotaInMegabytes = int.MaxValue;
                    }
                    else
                    {
                        quotaInMegabytes = (int)userCloudStorageQuotaInMegabytes;
                    }
                }
                var maxActivations = validatedWinLicense.MaximumNumberOfActivations;
                // Activation count is mapped as follows: unlimited or above 5000 becomes 5000, 1
                // to 5000 is kept, and 0 or negative becomes 0. For example, 3 activations gives
                // numberOfComputers 3 and multiple computers allowed, while 1 activation gives 1
                // and not allowed.
                if (validatedWinLicense.UnlimitedActivations || maxActivations > 5000)
                {
                    numberOfComputers = 5000;
                }
                else if (maxActivations > 0)
                {
                    numberOfComputers = (short)maxActivations;
                }
                else
                {
                    numberOfComputers = 0;
                }
                multipleComputersAllowed = numberOfComputers > 1;
            }

            // UserDataDir is set to the account's own user name, so each remote user gets a data
            // directory with the same name.
            var user = new User
            {
                UserName = cloudStorageAccount.UserName,
                Password = cloudStorageAccount.Password,
                AccountStatus = accountStatus,
                AtQuotaAction = atQuotaAction,
                Enabled = storageServer.Enabled,
                GroupId = group.GroupId,
                LicenseStatus = licenseStatus,
                MasterKeyAccess = storageServer.MasterKeyAccess,
                NumComputers = numberOfComputers,
                MultCompAllowed = multipleComputersAllowed,
                MultStorageEnabled = storageServer.MultipleStorageEnabled,
                NearQuotaAction = nearQuotaAction,
                NearQuotaPercent = storageServer.NearQuotaPercent,
                OverQuotaAction = overQuotaAction,
                OverQuotaPercent = storageServer.OverQuotaPercent,
                PrevRestoreWindowLen = storageServer.PreviousRestoreWindowLength,
                PrevRestoreWindowType = restoreWindowType,
                PrimaryStorageId = storage.StorageId,
                QuotaMegs = quotaInMegabytes,
                QuotaSetting = quotaSetting,
                UserDataDir = cloudStorageAccount.UserName
            };

            // The remote user is saved before the local row, so if the database save below fails,
            // the backup-server user remains without a matching cloud_storage_account.
            client.AddToUsers(user);
            client.SaveChanges();

            // The local row is linked to the management-server user who requested the account, not
            // to the remote user just created.
            var managementServerCloudStorageAccountId = managementServerUser.UserId;

            // Add this record on the management server
            var entity = mapper.Map<CloudStorageAccount, cloud_storage_account>(cloudStorageAccount);
            entity.UserId = managementServerCloudStorageAccountId;
            entity.StorageServerId = storageServer.StorageServerId;
            // Overrides whatever the mapper set with the GroupId from the incoming model, not with
            // the backup-server group resolved above.
            entity.GroupId = cloudStorageAccount.GroupId;
            context.cloud_storage_accounts.Add(entity);
            context.SaveChanges();
            // Copies the database-generated id back into the caller's model so the caller can use
            // it after the call.
            cloudStorageAccount.CloudStorageAccountId = entity.CloudStorageAccountId;
        }

        /// <summary>
        /// Returns null for an unknown id; otherwise returns the owning management-server user's
        /// name, not the backup account's user name.
        /// </summary>
        public string GetUserNameForCloudStorageAccount(long cloudStorageAccountId)
        {
            var cloudStorageAccount = cloudStorageAccountRepository.GetCloudStorageAccount(cloudStorageAccountId);
            if (cloudStorageAccount == null)
            {
                return null;
            }
            return cloudStorageAccount.User.UserName;
        }

        public string GetUserNameForAmazonS3CompatibleCloudStorageAccount(long cloudStorageAccountId)
        {
            // Include loads User in the same query so that User.UserName can be read after it.
            var cloudStorageAccount = context.AmazonS3CompatibleCloudStorageAccounts
                .Include(x => x.User)
                .SingleOrDefault(x => x.AmazonS3CompatibleCloudStorageAccountId == cloudStorageAccountId);
            if (cloudStorageAccount == null)
            {
                return null;
            }
            return cloudStorageAccount.User.UserName;
        }

        public string GetUserNameForCloudStorageAccountComputer(long cloudStorageAccountComputerId)
        {
            var storageServer = storageServerRepository.GetStorageServer();
            if (storageServer == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            // The computer account comes back with its user expanded, and that remote user name
            // links it to a local account row.
            var computerAccount = client.GetComputerAccountWithExpandedUser(cloudStorageAccountComputerId);
            if (computerAccount == null)
            {
                return null;
            }
            // Finds the local account whose Username equals the computer's remote owner and
            // returns that row's management-server user name. The result is null when no local row
            // matches, and SingleOrDefault throws if two rows share the name.
            return cloudStorageAccountRepository.GetCloudStorageAccounts().SingleOrDefault(x => x.Username == computerAccount.User.UserName)?.User.UserName;
        }

        /// <summary>
        /// The lookup is scoped to userName, so an id that belongs to another user returns null
        /// rather than that account.
        /// </summary>
        public cloud_storage_account GetCloudStorageAccount(string userName, long cloudStorageAccountId, bool refreshFromLicenseServer = false)
        {
            var cloudStorageAccount = cloudStorageAccountRepository.GetCloudStorageAccount(userName, cloudStorageAccountId);
            if (cloudStorageAccount == null)
            {
                return null;
            }
            // The refresh writes license-driven changes to the backup server and the local row
            // before the entity is returned.
            if (refreshFromLicenseServer == true)
            {
                try
                {
                    UpdateCloudStorageAccount(cloudStorageAccount);
                }
                catch (UserNotFoundException e)
                {
                    logger.LogWarning(e.ToString());
                }
            }
            return cloudStorageAccount;
        }

        public bool UpdateCloudStorageAccount(cloud_storage_account cloudStorageAccount)
        {
            // Passing null makes the overload below fetch the license by the account's key.
            return UpdateCloudStorageAccount(cloudStorageAccount, null);
        }

        /// <summary>
        /// Brings the remote user into line with the account's backup-client license and the
        /// storage server settings. It sets remote fields only when they differ, records enable or
        /// disable locally, and applies the delete-after-grace-period rule. It returns true only
        /// when remote changes were sent; a local enable or disable alone still returns false.
        /// </summary>
        public bool UpdateCloudStorageAccount(cloud_storage_account cloudStorageAccount, License license)
        {
            var storageServer = storageServerRepository.GetStorageServer(cloudStorageAccount.StorageServerId);
            if (storageServer == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            var crossplatformCloudStorageAccount = client.GetUser(cloudStorageAccount.Username, false, false);
            if (crossplatformCloudStorageAccount == null)
            {
                throw new UserNotFoundException();
            }

            // Wrapping the user in a DataServiceCollection makes the context track its property
            // changes, which SaveChangesOptions.PostOnlySetProperties below relies on to send just
            // the properties that were set.
            var query = new DataServiceCollection<User>(client) { crossplatformCloudStorageAccount };

            var needsUpdate = false;

            var enabled = true;
            // Without a license key, enabled copies the remote value, so the enabled comparison
            // below cannot add a remote change. Only the local Disabled state can then be brought
            // into line.
            if (string.IsNullOrEmpty(cloudStorageAccount.BackupClientLicenseKey))
            {
                enabled = crossplatformCloudStorageAccount.Enabled;
            }
            else
            {
                if (license == null)
                {
                    license = licenseService.GetBackupClientLicense(cloudStorageAccount.BackupClientLicenseKey);
                }
                // A key with no matching license disables the account and skips all quota and
                // computer updates.
                if (license == null)
                {
                    enabled = false;
                }
                else
                {
                    if (!license.Enabled)
                    {
                        enabled = false;
                    }
                    // Each date counts as past when it is at or before now in UTC. Any one past
                    // date, like a disabled license, makes enabled false, and the later checks
                    // never set it back to true.
                    if (license.ExpirationDate != null && license.ExpirationDate.Value.UtcDateTime <= dateTimeProvider.UtcNow)
                    {
                        enabled = false;
                    }
                    if (license.DeactivationDate != null && license.DeactivationDate.Value.UtcDateTime <= dateTimeProvider.UtcNow)
                    {
                        enabled = false;
                    }
                    if (license.UpgradeExpirationDate != null && license.UpgradeExpirationDate.Value.UtcDateTime <= dateTimeProvider.UtcNow)
                    {
                        enabled = false;
                    }
                    // Same clamping as in AddCloudStorageAccount: unlimited or above 5000 gives
                    // 5000, and 0 or negative leaves maxActivations at 0.
                    short maxActivations = 0;
                    var licenseMaxActivations = license.MaximumNumberOfActivations;
                    if (license.UnlimitedActivations || licenseMaxActivations > 5000)
                    {
                        maxActivations = 5000;
                    }
                    else if (licenseMaxActivations > 0)
                    {
                        maxActivations = (short)licenseMaxActivations;
                    }
                    // MultCompAllowed is only ever switched on here; a license that drops to one
                    // activation leaves it as it was.
                    if (maxActivations > 1 && !crossplatformCloudStorageAccount.MultCompAllowed)
                    {
                        needsUpdate = true;
                        crossplatformCloudStorageAccount.MultCompAllowed = true;
                    }
                    if (maxActivations != crossplatformCloudStorageAccount.NumComputers)
                    {
                        needsUpdate = true;
                        crossplatformCloudStorageAccount.NumComputers = maxActivations;
                    }

                    // Starts from the storage server's quota mode; a group quota mode (GROUP-OPT)
                    // is never replaced by the license below.
                    var quotaSetting = GetQuotaSetting(storageServer.QuotaSetting);
                    var quotaInMegabytes = 0;

                    // A license with no quota disables the account, and quotaInMegabytes stays 0,
                    // which is still written to QuotaMegs below.
                    if (!license.StorageServerDataStorageQuotaGigabytes.HasValue)
                    {
                        enabled = false;
                    }
                    else if (license.StorageServerDataStorageQuotaGigabytes.Value < 0)
                    {
                        // These literals must match the strings GetQuotaSetting returns, or the
                        // comparison and the change check below would always differ.
                        if (quotaSetting != "GROUP-OPT")
                        {
                            quotaSetting = "NO-QUOTA";
                        }
                    }
                    else
                    {
                        if (quotaSetting != "GROUP-OPT")
                        {
                            quotaSetting = "CUSTOM-OPT";
                        }
                        // A license quota of 2 GB gives 2048 MB; values at or above int.MaxValue
                        // MB are clamped, as in account creation.
                        var userCloudStorageQuotaInMegabytes = license.StorageServerDataStorageQuotaGigabytes.Value.Gigabytes().Megabytes;
                        if (userCloudStorageQuotaInMegabytes >= int.MaxValue)
                        {
                            quotaInMegabytes = int.MaxValue;
                        }
                        else
                        {
                            quotaInMegabytes = (int)userCloudStorageQuotaInMegabytes;
                        }
                    }

                    if (quotaInMegabytes != crossplatformCloudStorageAccount.QuotaMegs)
                    {
                        needsUpdate = true;
                        crossplatformCloudStorageAccount.QuotaMegs = quotaInMegabytes;
                    }
                    if (quotaSetting != crossplatformCloudStorageAccount.QuotaSetting)
                    {
                        needsUpdate = true;
                        crossplatformCloudStorageAccount.QuotaSetting = quotaSetting;
                    }
                }
            }

            // Entered when the remote Enabled flag differs from the computed value, or when the
            // local Disabled timestamp disagrees with it. A disabled account has a timestamp and
            // an enabled account has none. For example, a re-enabled license with the remote user
            // already enabled but Disabled still set only runs the local enable step.
            if (enabled != crossplatformCloudStorageAccount.Enabled ||
                (enabled && cloudStorageAccount.Disabled.HasValue) ||
                (!enabled && !cloudStorageAccount.Disabled.HasValue))
            {
                if (enabled != crossplatformCloudStorageAccount.Enabled)
                {
                    needsUpdate = true;
                    crossplatformCloudStorageAccount.Enabled = enabled;
                }

                if (enabled)
                {
                    // Re-enabling also resets the remote status to the server's default and clears
                    // any termination date left by the grace-period rule below.
                    cloudStorageAccountRepository.EnableAccount(cloudStorageAccount);

                    var accountStatus = GetAccountStatus(storageServer.AccountStatus);
                    if (crossplatformCloudStorageAccount.AccountStatus != accountStatus)
                    {
                        needsUpdate = true;
                        crossplatformCloudStorageAccount.AccountStatus = accountStatus;
                    }

                    if (crossplatformCloudStorageAccount.TerminationDate != null)
                    {
                        needsUpdate = true;
                        crossplatformCloudStorageAccount.TerminationDate = null;
                    }
                }
                else
                {
                    // Disabling touches only the local row. The remote Enabled flag was already
                    // set to false above when it differed.
                    cloudStorageAccountRepository.DisableAccount(cloudStorageAccount);
                }
            }

            if (storageServer.DeleteAccountAfterGracePeriod)
            {
                // This runs after the enable or disable step above, so it sees any change that
                // step made to Disabled.
                if (cloudStorageAccount.Disabled != null)
                {
                    var utcNow = dateTimeProvider.UtcNow;
                    var timeSpan = utcNow.Subtract(cloudStorageAccount.Disabled.Value);
                    // TimeSpan.Days counts whole days and drops the rest. With a 30-day grace
                    // period, an account disabled 29.9 days ago gives Days = 29 and is not yet
                    // marked deleted.
                    if (timeSpan.Days >= storageServer.DeleteAccountAfterGracePeriodDays)
                    {
                        var accountStatus = GetAccountStatus(AccountStatus.Deleted);
                        if (crossplatformCloudStorageAccount.AccountStatus != accountStatus)
                        {
                            needsUpdate = true;
                            crossplatformCloudStorageAccount.AccountStatus = accountStatus;
                        }

                        var terminationDate = dateTimeProvider.UtcNow;
                        // The termination date is restamped with the current time whenever it
                        // differs, so each refresh after the grace period sends a new date and
                        // returns true.
                        if (crossplatformCloudStorageAccount.TerminationDate == null ||
                            crossplatformCloudStorageAccount.TerminationDate != terminationDate)
                        {
                            needsUpdate = true;
                            crossplatformCloudStorageAccount.TerminationDate = terminationDate;
                        }
                    }
                }
            }

            if (needsUpdate)
            {
                // UpdateObject marks the tracked user as modified, and the save sends only the
                // properties set during this call.
                client.UpdateObject(crossplatformCloudStorageAccount);
                client.SaveChanges(SaveChangesOptions.PostOnlySetProperties);
            }

            return needsUpdate;
        }

        public IQueryable<cloud_storage_account> GetAllCloudStorageAccounts()
        {
            return cloudStorageAccountRepository.GetCloudStorageAccounts();
        }

        public IQueryable<cloud_storage_account> GetCloudStorageAccounts(string userName)
        {
            return cloudStorageAccountRepository.GetCloudStorageAccounts(userName);
        }

        public void DeleteCloudStorageAccount(cloud_storage_account cloudStorageAccount)
        {
            var storageServer = storageServerRepository.GetStorageServer(cloudStorageAccount.StorageServerId);
            if (storageServer == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            // Deletion on the backup server is soft: the user is disabled, marked DELETED and
            // given a termination date, not removed. If the remote user is missing, only the local
            // row is removed.
            var crossplatformCloudStorageAccount = client.GetUser(cloudStorageAccount.Username, false, false);
            if (crossplatformCloudStorageAccount != null)
            {
                // The tracking collection records the property sets below, which is why no
                // UpdateObject call is needed before the save.
                var query = new DataServiceCollection<User>(client) { crossplatformCloudStorageAccount };

                crossplatformCloudStorageAccount.Enabled = false;
                crossplatformCloudStorageAccount.AccountStatus = GetAccountStatus(AccountStatus.Deleted);
                crossplatformCloudStorageAccount.TerminationDate = dateTimeProvider.UtcNow;

                client.SaveChanges(SaveChangesOptions.PostOnlySetProperties);
            }

            cloudStorageAccountRepository.RemoveCloudStorageAccount(cloudStorageAccount);
        }

        public void DeleteCloudStorageAccount(AmazonS3CompatibleCloudStorageAccount amazonS3CompatibleCloudStorageAccount)
        {
            // S3-compatible accounts have no backup-server user, so only the local row is removed.
            cloudStorageAccountRepository.RemoveCloudStorageAccount(amazonS3CompatibleCloudStorageAccount);
        }

        public void GetAccountDetails(CloudStorageAccount cloudStorageAccount, bool includeComputers)
        {
            var storageServer = storageServerRepository.GetStorageServer(cloudStorageAccount.StorageServerId);
            if (storageServer == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            var ncCloudStorageAccount = client.GetUser(cloudStorageAccount.UserName, true, true);
            if (ncCloudStorageAccount == null)
            {
                throw new UserNotFoundException();
            }

            // Maps the remote user onto the caller's model in place, overwriting the mapped
            // fields. Nothing is returned.
            mapper.Map(ncCloudStorageAccount, cloudStorageAccount);

            if (includeComputers)
            {
                // Computer accounts are fetched by the remote user's id, not by the local account
                // id.
                var accounts = client.GetComputerAccounts(ncCloudStorageAccount.UserId);
                cloudStorageAccount.Computers = mapper.Map<IQueryable<ApfComputerAccount>, ICollection<CloudStorageAccountComputer>>(accounts);
            }
        }

        /// <summary>
        /// Checks only the default backup server, not the local database. With no storage server
        /// configured, every name counts as unique.
        /// </summary>
        public bool IsUsernameUnique(string username)
        {
            var storageServer = storageServerRepository.GetStorageServer();
            if (storageServer == null)
            {
                return true;
            }

            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);
            var managementServerUser = client.GetUser(username, false, false);
            if (managementServerUser != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when the account is not found for this user, but an empty query when the
        /// remote user is missing, so callers can tell the two cases apart.
        /// </summary>
        public IQueryable<CloudStorageAccountComputer> GetCloudStorageAccountComputers(string userName, long cloudStorageAccountId, ODataQueryOptions<CloudStorageAccountComputer> options)
        {
            var cloudStorageAccount = cloudStorageAccountRepository.GetCloudStorageAccount(userName, cloudStorageAccountId);
            if (cloudStorageAccount == null)
            {
                return null;
            }

            var storageServer = storageServerRepository.GetStorageServer(cloudStorageAccount.StorageServerId);
            if (storageServer == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            var crossplatformCloudStorageAccount = client.GetUser(cloudStorageAccount.Username, false, false);
            if (crossplatformCloudStorageAccount == null)
            {
                return Enumerable.Empty<CloudStorageAccountComputer>().AsQueryable();
            }

            var computerAccounts = client.GetComputerAccounts(crossplatformCloudStorageAccount.UserId);

            // GetList applies the mapper and the OData options to the remote computer accounts,
            // and the result is wrapped back into a query.
            return computerAccounts.GetList(mapper, options).AsQueryable();
        }

        public CloudStorageAccountComputer GetCloudStorageAccountComputer(string userName, long cloudStorageAccountComputerId)
        {
            var storageServer = storageServerRepository.GetStorageServer();
            if (storageServer == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            // The computer is fetched from the default storage server, and its owner name is used
            // for the ownership check below.
            var computerAccount = client.GetComputerAccountWithExpandedUser(cloudStorageAccountComputerId);
            if (computerAccount == null)
            {
                throw new CloudStorageAccountComputerNotFoundException();
            }

            // Only computers whose remote owner matches one of this user's accounts are returned;
            // any other computer raises UnauthorizedAccessException even though it exists.
            var cloudStorageAccount = cloudStorageAccountRepository.GetCloudStorageAccounts(userName).SingleOrDefault(x => x.Username == computerAccount.User.UserName);
            if (cloudStorageAccount == null)
            {
                throw new UnauthorizedAccessException();
            }

            return mapper.Map<ApfComputerAccount, CloudStorageAccountComputer>(computerAccount);
        }

        public void DeleteCloudStorageAccountComputer(CloudStorageAccountComputer cloudStorageAccountComputer)
        {
            var storageServer = storageServerRepository.GetStorageServer();
            if (storageServer == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            // Reloads the computer by id from the default storage server so the context tracks it
            // before DeleteObject.
            var computerAccount = client.GetComputerAccount(cloudStorageAccountComputer.CloudStorageAccountComputerId);
            if (computerAccount == null)
            {
                throw new CloudStorageAccountComputerNotFoundException();
            }

            client.DeleteObject(computerAccount);
            client.SaveChanges();
        }

        public bool ValidateUser(string username, long cloudStorageAccountId, string password)
        {
            // Uses the lookup scoped to the user, without a license refresh, so an account owned
            // by someone else raises CloudStorageAccountNotFoundException.
            var nonEditableCloudStorageAccount = GetCloudStorageAccount(username, cloudStorageAccountId);
            if (nonEditableCloudStorageAccount == null)
            {
                throw new CloudStorageAccountNotFoundException();
            }

            var storageServer = storageServerRepository.GetStorageServer(nonEditableCloudStorageAccount.StorageServerId);
            if (storageServer == null)
            {
                throw new StorageServerNotFoundException();
            }

            var apfClient = new BackupServerOAuthClient(storageServer.Url);
            // The password is checked by asking the backup server's OAuth endpoint for a token
            // with the account's remote user name; a non-empty access token means valid.
            var token = apfClient.GetToken(nonEditableCloudStorageAccount.Username, password);
            return !string.IsNullOrEmpty(token.AccessToken);
        }

        public string SerializeDeviceData(CloudStorageAccount cloudStorageAccount, DeviceConnection deviceConnection)
        {
            // An invalid connection or a missing storage server returns null instead of throwing,
            // so the caller gets no device data.
            if (!deviceConnection.IsValid())
            {
                return null;
            }

            var storageServer = storageServerRepository.GetStorageServer(cloudStorageAccount.StorageServerId);
            if (storageServer == null)
            {
                return null;
            }

            // The native device structure is filled from the storage server address and port and
            // the account's credentials, then turned into bytes. A missing device type becomes its
            // default value.
            byte[] rgbXspDeviceData = new XspDeviceData
            {
                DeviceName = deviceConnection.DeviceName,
                DeviceType = deviceConnection.DeviceType.GetValueOrDefault(),
                IPAddress = storageServer.ServerAddress,
                ServerPort = (uint)storageServer.ServerPort,
                UserName = cloudStorageAccount.UserName,
                Password = cloudStorageAccount.Password,
                SpecifyCredentials = 1,
                ThrottleValue = cloudStorageAccount.CpuUtilizationPercent
            }.ToByteArray();

            var cbXspDeviceData = rgbXspDeviceData.Length;
            // The payload must fit a 4096-byte block. A larger array throws, and a shorter one is
            // padded with zeros by Array.Resize, so the base64 text always encodes exactly 4096
            // bytes.
            if (cbXspDeviceData > 4096)
            {
                throw new Exception($"Unexpected device data array length: {cbXspDeviceData}");
            }

            Array.Resize(ref rgbXspDeviceData, 4096);

            var xspDeviceData = Convert.ToBase64String(rgbXspDeviceData);

            var deviceData = new DeviceData
            {
                Handle = deviceConnection.CloudStorageAccountDriverHandle.Value,
                DeviceType = deviceConnection.DeviceType.GetValueOrDefault(),
                Id = deviceConnection.DeviceId,
                Data = new NsDeviceData
                {
                    Size = Marshal.SizeOf<XspDeviceData>(),
                    Data = xspDeviceData
                }
            };

            var cloudStorageAccountDeviceData = deviceData.Serialize();

            return cloudStorageAccountDeviceData;
        }

        public void ChangePassword(cloud_storage_account cloudStorageAccount, string newPassword)
        {
            var storageServer = storageServerRepository.GetStorageServer(cloudStorageAccount.StorageServerId);
            if (storageServer == null)
            {
                throw new StorageServerNotFoundException();
            }

            // The user is not wrapped in a DataServiceCollection here, so UpdateObject is needed,
            // and SaveChanges sends the whole entity rather than only the password.
            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            var crossplatformCloudStorageAccount = client.GetUser(cloudStorageAccount.Username, false, false);
            if (crossplatformCloudStorageAccount == null)
            {
                throw new UserNotFoundException();
            }

            crossplatformCloudStorageAccount.Password = newPassword;

            client.UpdateObject(crossplatformCloudStorageAccount);
            client.SaveChanges();
        }

        /// <summary>
        /// Changes only the stored key in the local database; remote quota and enabled state follow
        /// the new key only when UpdateCloudStorageAccount next runs.
        /// </summary>
        public void ChangeLicenseKey(cloud_storage_account cloudStorageAccount, string backupClientLicenseKey)
        {
            cloudStorageAccount.BackupClientLicenseKey = backupClientLicenseKey;
            context.SaveChanges();
        }

        /// <summary>
        /// Copies editable settings from the update model onto the remote user found by
        /// update.UserName, using the default storage server. The exclusion list below controls
        /// which properties the caller may change.
        /// </summary>
        public void UpdateCloudStorageAccount(ManagementServer.Service.BLL.User user, CloudStorageAccount update)
        {
            var storageServer = storageServerRepository.GetStorageServer();
            if (storageServer == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            var crossplatformCloudStorageAccount = client.GetUser(update.UserName, false, false);
            if (crossplatformCloudStorageAccount == null)
            {
                throw new UserNotFoundException();
            }

            var query = new DataServiceCollection<User>(client) { crossplatformCloudStorageAccount };

            // These are never copied from the update: credentials, the user name used for the
            // lookup, and values that reflect backup activity.
            var propertiesToExceptForInjection = new List<string>
            {
                "LastBackupDate",
                "Password",
                "UsedBytes",
                "UserName"
            };
            // backup client license key
            if (!string.IsNullOrEmpty(update.BackupClientLicenseKey))
            {
                propertiesToExceptForInjection.AddRange(new[]
                {
                    "AccountStatus",
                    "Enabled"
                });
            }
            // administrators can override all of the following
            if (!userRepository.IsAdministrator(user.UserId))
            {
                propertiesToExceptForInjection.AddRange(new[]
                {
                    "LicenseStatus",
                    "MasterKeyAccess",
                    "MultipleStorageEnabled",
                    "PrimaryStorageId",
                    "UserDataDirectory"
                });
            }

            // CloudStorageAccountInjection copies matching properties except the excluded names;
            // the tracking collection plus PostOnlySetProperties then send only the properties it
            // set.
            crossplatformCloudStorageAccount.InjectFrom(new CloudStorageAccountInjection(propertiesToExceptForInjection.ToArray()), update);
            client.UpdateObject(crossplatformCloudStorageAccount);
            client.SaveChanges(SaveChangesOptions.PostOnlySetProperties);
        }

        /// <summary>
        /// Maps the quota enum to the backup server's quota mode strings. Any other value throws
        /// NotImplementedException, which aborts account creation or the license refresh.
        /// </summary>
        string GetQuotaSetting(QuotaSetting quotaSetting)
        {
            switch (quotaSetting)
            {
                case QuotaSetting.NoQuota:
                    return "NO-QUOTA";

                case QuotaSetting.Group:
                    return "GROUP-OPT";

                case QuotaSetting.Custom:
                    return "CUSTOM-OPT";
            }
            throw new NotImplementedException(quotaSetting.ToString());
        }

        /// <summary>
        /// Only Normal and Evaluation have backup-server codes; any other status throws.
        /// </summary>
        string GetLicenseStatus(LicenseStatus licenseStatus)
        {
            switch (licenseStatus)
            {
                case LicenseStatus.Normal:
                    return "NORM";

                case LicenseStatus.Evaluation:
                    return "EVAL";
            }
            throw new NotImplementedException(licenseStatus.ToString());
        }

        /// <summary>
        /// Used both for the server default status and for forcing DELETED; an unmapped value
        /// throws NotImplementedException.
        /// </summary>
        string GetAccountStatus(AccountStatus accountStatus)
        {
            switch (accountStatus)
            {
                case AccountStatus.Pending:
                    return "PENDING";

                case AccountStatus.Active:
                    return "ACTIVE";

                case AccountStatus.Deleted:
                    return "DELETED";
            }
            throw new NotImplementedException(accountStatus.ToString());
        }
    }
}
