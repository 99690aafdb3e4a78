/*
 * Starts the backup server in-process on a free local port for each test, with a fixed API key and
 * one storage path, and calls it through BackupServerClient and BackupServerOAuthClient. The
 * helpers create groups and users through a client's AddTo and SaveChanges pair. Each read uses a
 * new client, so it reflects what the server holds. The tests cover lookups by name, id and path,
 * expanded navigation properties, partial saves of tracked entities, refusal of a wrong API key
 * and the password grant.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ManagementServer.BackupServerClient;
using ManagementServer.BackupServerClient.WebApplication.Models;
using Microsoft.OData.Client;
using Xunit;

namespace BackupServerClient.Tests
{
    /// <summary>
    /// 010's client against the backup-server stand-in, started on 127.0.0.1 for each test.
    /// </summary>
    public class BackupServerClientTests : IAsyncLifetime
    {
        /// <summary>
        /// The server is started with this key and NewClient passes the same one, so a client with
        /// any other key is refused.
        /// </summary>
        private const string ApiKey = "test-key";
        private const string StoragePath = "/srv/backup/primary";
        private Microsoft.AspNetCore.Builder.WebApplication server;
        private string url;

        public async Task InitializeAsync()
        {
            // The storage at StoragePath exists from the start; GetStorage looks it up by this
            // path.
            server = BackupServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--apikey", ApiKey, "--storage", StoragePath, "--Logging:LogLevel:Default=Warning" });
            await server.StartAsync();
            url = server.Urls.First();
        }

        public async Task DisposeAsync()
        {
            await server.DisposeAsync();
        }

        /// <summary>
        /// A new client on each call, so reads go to the server instead of returning entities that
        /// an earlier client already tracks.
        /// </summary>
        private ManagementServer.BackupServerClient.BackupServerClient NewClient()
        {
            return new ManagementServer.BackupServerClient.BackupServerClient(url, ApiKey);
        }

        private Group CreateGroup(string name)
        {
            var client = NewClient();
            var group = new Group { Name = name, Status = GroupStatus.Active, QuotaSetting = GroupQuotaSetting.On, QuotaMegs = 500 };
            // AddToGroups only queues the insert; SaveChanges sends it and fills GroupId from the
            // server's reply, which the test checks is non-zero.
            client.AddToGroups(group);
            client.SaveChanges();
            return group;
        }

        private User CreateUser(string userName, string password, long groupId, long storageId)
        {
            var client = NewClient();
            var user = new User { UserName = userName, Password = password, Enabled = true, GroupId = groupId, PrimaryStorageId = storageId, QuotaMegs = 100, QuotaSetting = QuotaSetting.Custom };
            client.AddToUsers(user);
            client.SaveChanges();
            return user;
        }

        [Fact]
        public void StorageAndGroupAreReadAndCreatedOnTheBackupServer()
        {
            var storage = NewClient().GetStorage(StoragePath);
            Assert.Equal(StoragePath, storage.Path);
            // An unknown path gives null, not an exception.
            Assert.Null(NewClient().GetStorage("/no/such/path"));

            var created = CreateGroup("Sales");
            Assert.NotEqual(0, created.GroupId);

            var client = NewClient();
            Assert.Equal(created.GroupId, client.GetGroup("Sales").GroupId);
            Assert.Equal("Sales", client.GetGroup(created.GroupId).Name);
            // An id 1000 past the new group's is not expected to exist on a fresh server, so null
            // is returned.
            Assert.Null(client.GetGroup(created.GroupId + 1000));
            Assert.Null(client.GetGroup("Marketing"));
        }

        [Fact]
        public void UserIsReadWithItsGroupAndStorageAndItsDataIsDeleted()
        {
            var group = CreateGroup("Support");
            var storage = NewClient().GetStorage(StoragePath);
            var user = CreateUser("alice", "secret", group.GroupId, storage.StorageId);

            var client = NewClient();
            var read = client.GetUser("alice", includeGroup: true, includeStorage: true);
            Assert.Equal("Support", read.Group.Name);
            Assert.Equal(StoragePath, read.Storage.Path);
            // Without the include flags the group is not expanded, so it stays null.
            Assert.Null(NewClient().GetUser("alice").Group);

            client.DeleteUserData(user.UserId);
            // Read with a new client, so the zero comes from the server and not from an earlier
            // read object.
            Assert.Equal(0, NewClient().GetUser("alice").UsedDiskBytes);
            Assert.Empty(client.GetComputerAccounts(user.UserId));
        }

        [Fact]
        public void OnlyTheChangedPropertiesOfATrackedUserAreSaved()
        {
            var group = CreateGroup("Finance");
            var user = CreateUser("bob", "secret", group.GroupId, NewClient().GetStorage(StoragePath).StorageId);

            var client = NewClient();
            var read = client.GetUser("bob");
            // Adding the entity to a DataServiceCollection bound to client makes later property
            // changes mark it as modified.
            var tracked = new DataServiceCollection<User>(client) { read };
            // A second client sets QuotaMegs to 250 and saves, so the server's copy now differs
            // from read.
            var other = NewClient();
            var concurrent = other.GetUser("bob");
            concurrent.QuotaMegs = 250;
            other.UpdateObject(concurrent);
            other.SaveChanges();

            read.Enabled = false;
            // PostOnlySetProperties sends only the properties changed since tracking began, here
            // Enabled. The stale QuotaMegs of 100 held in read is never sent, so the 250 saved by
            // the other client survives.
            client.SaveChanges(SaveChangesOptions.PostOnlySetProperties);

            var saved = NewClient().GetUser("bob");
            Assert.False(saved.Enabled);
            Assert.Equal(250, saved.QuotaMegs);
        }

        [Fact]
        public async Task AGroupSavedWithAWrongApiKeyFailsAtOnceInsteadOfBeingRetried()
        {
            var client = new ManagementServer.BackupServerClient.BackupServerClient(url, "wrong-key");
            client.AddToGroups(new Group { Name = "Sales", Status = GroupStatus.Active });
            // Runs on a worker thread so the test can put a bound on how long SaveChanges takes.
            var save = Task.Run(() => client.SaveChanges());

            // Finishing within 10 s shows the 401 is not retried; the failure must carry status
            // 401.
            Assert.Same(save, await Task.WhenAny(save, Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.Equal(401, (await Assert.ThrowsAsync<DataServiceRequestException>(() => save)).Response.Single().StatusCode);
        }

        [Fact]
        public void PasswordGrantGivesATokenOnlyForTheRightPassword()
        {
            var group = CreateGroup("Legal");
            CreateUser("carol", "right", group.GroupId, NewClient().GetStorage(StoragePath).StorageId);
            var oauth = new BackupServerOAuthClient(url);

            Assert.False(string.IsNullOrEmpty(oauth.GetToken("carol", "right").AccessToken));

            var refused = oauth.GetToken("carol", "wrong");
            // A wrong password yields no token and the OAuth error invalid_grant, not an
            // exception.
            Assert.Null(refused.AccessToken);
            Assert.Equal("invalid_grant", refused.Error);
        }
    }
}
