using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Mapping;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Services.BLL.Services;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace ManagementServer.Service.BLL.Tests
{
    public class CloudStorageAccountServiceTests
    {
        [Fact]
        public void StorageServerAndCloudStorageAccount_AreCreatedOnTheBackupServerAndDeleted()
        {
            var port = TestDatabase.FreePort();
            var backupServerDll = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "BackupServer", "bin",
                new DirectoryInfo(AppContext.BaseDirectory).Parent.Parent.Name, "net10.0", "BackupServer.dll");
            using (var backupServer = Process.Start(new ProcessStartInfo("dotnet", $"\"{backupServerDll}\" --urls http://127.0.0.1:{port} --apikey KEY --storage /srv/backup/storage1") { UseShellExecute = false }))
            using (var db = TestDatabase.Create())
            {
                try
                {
                    WaitForBackupServer(port);
                    db.storage_servers.Add(new storage_server
                    {
                        Url = "http://127.0.0.1:" + port, ApiKey = "KEY", ServerAddress = "127.0.0.1", ServerPort = 2546, Enabled = true,
                        CreateStorageServerGroupForEachUser = true, PrimaryStoragePath = "/srv/backup/storage1",
                        AccountStatus = AccountStatus.Active, LicenseStatus = LicenseStatus.Normal, QuotaSetting = QuotaSetting.NoQuota, NumberOfComputers = 1
                    });
                    db.SaveChanges();

                    var dateTimeProvider = new DateTimeProvider();
                    var licenseService = new Services.LicenseService("http://127.0.0.1:1/LicenseServer", dateTimeProvider, new Services.LicenseServerApiClientFactory());
                    var mapper = MapperFactory.Create(licenseService, dateTimeProvider).Instance;
                    var storageServerRepository = new StorageServerRepository(db, mapper);
                    var storageServerGroupRepository = new StorageServerGroupRepository(db, mapper, storageServerRepository);
                    var service = new CloudStorageAccountService(db, mapper, new CloudStorageAccountRepository(db, dateTimeProvider, storageServerRepository),
                        storageServerRepository, licenseService, dateTimeProvider, storageServerGroupRepository,
                        new UserRepository(db, null, storageServerGroupRepository), NullLogger<CloudStorageAccountService>.Instance);

                    service.AddCloudStorageAccount(new CloudStorageAccount { UserName = "alice", Password = "secret", CpuUtilizationPercent = 50 }, "admin");

                    var backupServerClient = new BackupServerClient.BackupServerClient("http://127.0.0.1:" + port, "KEY");
                    var account = service.GetCloudStorageAccounts("admin").Single();
                    Assert.Equal("alice", account.Username);
                    Assert.Equal("admin", backupServerClient.GetUser("alice", includeGroup: true).Group.Name);
                    Assert.False(service.IsUsernameUnique("alice"));

                    service.DeleteCloudStorageAccount(account);

                    Assert.Empty(db.cloud_storage_accounts.AsNoTracking());
                    var deletedUser = new BackupServerClient.BackupServerClient("http://127.0.0.1:" + port, "KEY").GetUser("alice");
                    Assert.Equal("DELETED", deletedUser.AccountStatus);
                    Assert.False(deletedUser.Enabled);
                }
                finally
                {
                    backupServer.Kill();
                }
            }
        }

        private static void WaitForBackupServer(int port)
        {
            using (var client = new HttpClient())
            {
                for (var i = 0; i < 100; i++)
                {
                    try
                    {
                        client.GetAsync("http://127.0.0.1:" + port + "/odata/Groups").Wait();
                        return;
                    }
                    catch (AggregateException)
                    {
                        System.Threading.Thread.Sleep(200);
                    }
                }
            }
        }
    }
}
