/*
 * Runs CloudStorageAccountService against two helper processes on free loopback ports. One acts as
 * the backup server and is started with an API key and a storage path; the other acts as the
 * licence server under a URL prefix. A storage server row points at the backup process, the user
 * "alice" is created there, and a matching account row is stored with a licence key the licence
 * process does not know. Updating the account must disable alice on the backup server and stamp
 * Disabled on the row. Deleting it must remove the row and mark her DELETED on the server. The
 * finally block kills both processes even when an assertion fails.
 */
using System.Data.Entity;
using System.Linq;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Mapping;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Services.BLL.Services;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace ManagementServer.Service.BLL.Tests
{
    public class CloudStorageAccountServiceTests
    {
        [Fact]
        public void Synchronization_DisablesAnAccountWhoseLicenceKeyIsRefused_AndDeleteMarksItDeletedOnTheBackupServer()
        {
            var port = TestDatabase.FreePort();
            var licensePort = TestDatabase.FreePort();
            var licensePrefix = "http://127.0.0.1:" + licensePort + "/LicenseServer/";
            // The --apikey and --storage values must match the row's ApiKey and
            // PrimaryStoragePath. The client sends "KEY" and looks up storage by that same path.
            using (var backupServer = TestDatabase.StartStandIn("BackupServer", $"--urls http://127.0.0.1:{port} --apikey KEY --storage /srv/backup/storage1", port))
            using (var licenseServer = TestDatabase.StartStandIn("LicenseServerStandIn", licensePrefix, licensePort))
            using (var db = TestDatabase.Create())
            {
                try
                {
                    var storageServer = new storage_server
                    {
                        Url = "http://127.0.0.1:" + port, ApiKey = "KEY", ServerAddress = "127.0.0.1", ServerPort = 2546, Enabled = true,
                        CreateStorageServerGroupForEachUser = true, PrimaryStoragePath = "/srv/backup/storage1",
                        AccountStatus = AccountStatus.Active, LicenseStatus = LicenseStatus.Normal, QuotaSetting = QuotaSetting.NoQuota, NumberOfComputers = 1,
                        Group = "Default", GroupNearQuotaPercent = 90, GroupOverQuotaPercent = 110, NearQuotaPercent = 90, OverQuotaPercent = 110,
                        PreviousRestoreWindowLength = 30, TermsAndConditions = ""
                    };
                    // The row is saved first so that its StorageServerId exists for the account
                    // row below.
                    db.storage_servers.Add(storageServer);
                    db.SaveChanges();

                    var dateTimeProvider = new DateTimeProvider();
                    // The licence service gets the same prefix the licence process listens on. One
                    // DateTimeProvider is shared by the mapper, the account repository and the
                    // service.
                    var licenseService = new Services.LicenseService(licensePrefix, dateTimeProvider, new Services.LicenseServerApiClientFactory());
                    var mapper = MapperFactory.Create(licenseService, dateTimeProvider).Instance;
                    var storageServerRepository = new StorageServerRepository(db, mapper);
                    var storageServerGroupRepository = new StorageServerGroupRepository(db, mapper, storageServerRepository);
                    // Every repository and the service share the one context db, so rows the test
                    // adds are visible to them.
                    var service = new CloudStorageAccountService(db, mapper, new CloudStorageAccountRepository(db, dateTimeProvider, storageServerRepository),
                        storageServerRepository, licenseService, dateTimeProvider, storageServerGroupRepository,
                        new UserRepository(db, null, storageServerGroupRepository), NullLogger<CloudStorageAccountService>.Instance);

                    // The account as the web server leaves it: a user on the backup server and its row here.
                    var backupServerClient = new BackupServerClient.BackupServerClient(storageServer.Url, "KEY");
                    // Before alice can be added, the group id comes from CreateGroup("admin") and
                    // the storage id from looking up the path the process was started with.
                    backupServerClient.AddToUsers(new BackupServerClient.WebApplication.Models.User
                    {
                        UserName = "alice", Password = "secret", Enabled = true, AccountStatus = "ACTIVE", QuotaSetting = "NO-QUOTA",
                        GroupId = storageServerGroupRepository.CreateGroup("admin").GroupId, PrimaryStorageId = backupServerClient.GetStorage("/srv/backup/storage1").StorageId
                    });
                    backupServerClient.SaveChanges();
                    // The local row is added only after alice exists on the backup server,
                    // matching the state the existing comment describes.
                    db.cloud_storage_accounts.Add(new cloud_storage_account
                    {
                        Username = "alice", UserId = db.users.Single().UserId, StorageServerId = storageServer.StorageServerId, BackupClientLicenseKey = "UNKNOWN-KEY"
                    });
                    db.SaveChanges();
                    // The account is loaded through the service for "admin", so it arrives in the
                    // mapped form that UpdateCloudStorageAccount takes.
                    var account = service.GetCloudStorageAccounts("admin").Single();

                    // The update reports true even though the licence key is refused; the refusal
                    // shows only in the checks that follow.
                    Assert.True(service.UpdateCloudStorageAccount(account));

                    // A new client reads alice back, so the check sees the server's current state.
                    Assert.False(new BackupServerClient.BackupServerClient(storageServer.Url, "KEY").GetUser("alice").Enabled);
                    // AsNoTracking skips the context's tracked copy and reads the Disabled value
                    // from the file.
                    Assert.NotNull(db.cloud_storage_accounts.AsNoTracking().Single().Disabled);

                    service.DeleteCloudStorageAccount(account);

                    Assert.Empty(db.cloud_storage_accounts.AsNoTracking());
                    // GetUser still finds alice after the delete, so on the server she is marked
                    // DELETED rather than removed.
                    Assert.Equal("DELETED", new BackupServerClient.BackupServerClient(storageServer.Url, "KEY").GetUser("alice").AccountStatus);
                }
                finally
                {
                    // Both processes are killed here because nothing else stops them, and a
                    // leftover process would keep its port.
                    backupServer.Kill();
                    licenseServer.Kill();
                }
            }
        }
    }
}
