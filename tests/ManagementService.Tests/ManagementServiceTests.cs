/*
 * Calls the management service over net.tcp with clients from ServiceFixture signed as a stored
 * user, as the web server does. Most tests write through the service and read back through it.
 * Tests that store secrets open the database directly and decrypt the stored columns. Others
 * expect typed faults for an unconnected agent, a user without permission and an absent licence
 * server, and a shielded fault whose error id appears in the log. xUnit makes a new instance per
 * test, so Dispose runs after each one and aborts its clients. That frees the session slots the
 * hosts' throttle allows. The database is shared by the class's tests, so each test uses its own
 * names or fresh GUIDs.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using ManagementServer.Database.Model;
using ManagementServer.EFProviders.Security;
using ManagementServer.Service.BLL;
using ManagementServer.Service.Library;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace ManagementService.Tests
{
    /// <summary>The management service's operations over net.tcp, as the web server calls them.</summary>
    public class ManagementServiceTests : IClassFixture<ServiceFixture>, IDisposable
    {
        private readonly ServiceFixture fixture;

        public ManagementServiceTests(ServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Without this, clients left open keep holding the hosts' limited session slots.
        /// </summary>
        public void Dispose() => fixture.CloseClients();

        [Fact]
        public void UsersAndRoles_AreListedForTheAdministrator()
        {
            var client = fixture.Connect("admin");
            // Subscribe goes over the duplex client, whose instance context carries a
            // LicenseCallback.
            client.Subscribe();

            Assert.Contains(client.GetAllUsers(), u => u.UserName == "admin");
            Assert.Contains(client.GetAllRoles(), r => r.RoleName == "Administrator");
        }

        [Fact]
        public void Groups_AnAddedGroupAndItsNoteReadBack()
        {
            var client = fixture.Connect("admin");

            var group = client.AddGroup(new Group { GroupName = "Branch office", Description = "Second site" });
            client.CreateGroupNote(new GroupNote { GroupId = group.GroupId, Note = "Racks moved" });

            Assert.Equal("Branch office", client.GetGroupById(group.GroupId).GroupName);
            // The note's user name is not sent in the request; the test expects the service to
            // fill it from the caller, "admin".
            Assert.Equal("admin", client.GetAllGroupNotes(group.GroupId, true).Single().UserName);
        }

        [Fact]
        public void ApplicationSettings_AnUpdateReadsBack()
        {
            var client = fixture.Connect("admin");
            // Read, change, write back, so the settings not touched here keep their stored values.
            var settings = client.GetApplicationSettings();
            settings.MaximumLogAgeInDays = 45;
            settings.EmailServerAddress = "127.0.0.1";

            client.UpdateApplicationSettings(settings);

            var updated = client.GetApplicationSettings();
            Assert.Equal(45, updated.MaximumLogAgeInDays);
            Assert.Equal("127.0.0.1", updated.EmailServerAddress);
        }

        [Fact]
        public void CustomSelections_PathsAreKeptPerSelection()
        {
            var client = fixture.Connect("admin");
            // CustomSelectionType 1 is the same value GetCustomSelections is called with below.
            var selection = client.AddCustomSelection(new custom_selection { CustomSelectionName = "Documents", Description = string.Empty, IncludeMask = "*.docx", ExcludeMask = string.Empty, CustomSelectionType = 1 });
            client.AddCustomSelectionPath(selection.CustomSelectionId, new custom_selection_paths { SelectionType = "I", SelectionPath = "/home/docs" });

            Assert.Equal("/home/docs", client.GetCustomSelectionPaths(selection.CustomSelectionId).Single().SelectionPath);
            Assert.Contains(client.GetCustomSelections(1), c => c.CustomSelectionName == "Documents");
            // The agent service channel has an empty instance context. The test expects paths for
            // any agent GUID, here a new one.
            var agent = new DuplexChannelFactory<ManagementServer.Service.Library.AgentService.IAgentService>(new InstanceContext(new object()), new NetTcpBinding(SecurityMode.None), new EndpointAddress(fixture.AgentAddress)).CreateChannel();
            Assert.Equal("/home/docs", agent.GetCustomSelectionPaths(Guid.NewGuid(), selection.CustomSelectionId).Single().SelectionPath);
        }

        [Fact]
        public void AgentsAndBackupPolicies_AStoredAgentIsListedAndACreatedPolicyReadsBack()
        {
            using (var context = fixture.OpenDatabase())
            {
                // The agent is inserted directly, not through Subscribe, so it is listed without
                // ever connecting.
                context.agents.Add(new agent { AgentGuid = Guid.NewGuid(), MachineName = "backup-host", FriendlyName = "backup-host", GroupId = 1, CreationDate = DateTime.UtcNow, LastActivityDate = DateTime.UtcNow });
                context.SaveChanges();
            }

            var client = fixture.Connect("admin");
            client.CreateBackupPolicy(new BackupPolicy2 { BasicData = new BackupPolicyBasicData { PolicyName = "Nightly", PolicyDescription = "Documents" }, Selections = new System.Collections.Generic.List<BackupPolicySelection> { new BackupPolicySelection { SelectionType = "+", Path = "/home/docs" } } });

            Assert.Contains(client.GetAllAgents(), a => a.MachineName == "backup-host");
            // The policy id is found by name, then the full policy is read with every category.
            var policy = client.GetBackupPolicy(client.GetBackupPolicies().Single(p => p.PolicyName == "Nightly").PolicyId, BackupPolicyCategory.All);
            Assert.Equal("/home/docs", policy.Selections.Single().Path);
        }

        [Fact]
        public void AgentBackupPolicy_AnUpdateThatSendsNoNetworkPassword_KeepsTheStoredOne()
        {
            var agent = new agent { AgentGuid = Guid.NewGuid(), MachineName = "file-server", FriendlyName = "file-server", GroupId = 1, CreationDate = DateTime.UtcNow, LastActivityDate = DateTime.UtcNow };
            using (var context = fixture.OpenDatabase())
            {
                context.agents.Add(agent);
                context.SaveChanges();
            }

            var client = fixture.Connect("admin");
            // agent.AgentId holds the key EF generated on SaveChanges above.
            var policy = client.CreateBackupPolicyForAgent2(new BackupPolicy2 { BasicData = new BackupPolicyBasicData { PolicyName = "Shares", PolicyDescription = "Shares" }, Device = new BackupPolicyDevice { DevicePath = "/srv/backup" }, Schedule = new BackupPolicySchedule { FirstRunDateTime = DateTime.UtcNow }, Settings = new BackupPolicySetting2() }, agent.AgentId);
            policy.Settings.NetworkCredentialsUser = "backup";
            policy.Settings.NetworkCredentialsPassword = "Share-Pass1";
            // The first update stores the password. The second sends null and flips compression so
            // there is a real change, and the stored password must survive it.
            client.UpdateBackupPolicyForAgent(agent.AgentId, policy);
            policy.Settings.NetworkCredentialsPassword = null;
            policy.Settings.BackupCompressFiles = !policy.Settings.BackupCompressFiles;
            client.UpdateBackupPolicyForAgent(agent.AgentId, policy);

            using (var context = fixture.OpenDatabase())
            {
                // The column is read raw and decrypted, e.g. "Share-Pass1" must come back from the
                // stored ciphertext.
                Assert.Equal("Share-Pass1", Encryption.EncryptionUtility.Decrypt(context.agent_policy_settings.Single(s => s.AgentId == agent.AgentId).NetworkCredentialsPassword));
            }
        }

        [Fact]
        public void AgentBackupPolicy_UpdatesThatSendBackThePolicyAsRead_KeepTheStoredPasswordAndKey()
        {
            var agent = new agent { AgentGuid = Guid.NewGuid(), MachineName = "mail-server", FriendlyName = "mail-server", GroupId = 1, CreationDate = DateTime.UtcNow, LastActivityDate = DateTime.UtcNow };
            using (var context = fixture.OpenDatabase())
            {
                context.agents.Add(agent);
                context.SaveChanges();
            }

            var client = fixture.Connect("admin");
            var policy = client.CreateBackupPolicyForAgent2(new BackupPolicy2 { BasicData = new BackupPolicyBasicData { PolicyName = "Mail", PolicyDescription = "Mail" }, Device = new BackupPolicyDevice { DevicePath = "/srv/backup" }, Schedule = new BackupPolicySchedule { FirstRunDateTime = DateTime.UtcNow }, Settings = new BackupPolicySetting2 { EmailSMTPAuthenticate = true, EmailSMTPPassword = "Smtp-Pass1", SecretKey = "Secret-Key1" } }, agent.AgentId);
            policy.Settings.BackupCompressFiles = !policy.Settings.BackupCompressFiles;
            client.UpdateBackupPolicyForAgent(agent.AgentId, policy);
            // The policy is read back and sent again as read. Both the SMTP password and secret
            // key must still decrypt to the values given at creation.
            policy = client.GetBackupPolicyForAgent(policy.BasicData.PolicyId, agent.AgentId, BackupPolicyCategory.All);
            policy.Settings.EmailSubject = "Nightly mail backup";
            client.UpdateBackupPolicyForAgent(agent.AgentId, policy);

            using (var context = fixture.OpenDatabase())
            {
                var stored = context.agent_policy_settings.Single(s => s.AgentId == agent.AgentId);
                Assert.Equal("Smtp-Pass1", Encryption.EncryptionUtility.Decrypt(stored.EmailSMTPPassword));
                Assert.Equal("Secret-Key1", Encryption.EncryptionUtility.Decrypt(stored.SecretKey));
            }
        }

        [Fact]
        public void AgentOperations_OnAnAgentThatIsNotConnected_GiveAgentUnavailableFault()
        {
            var service = fixture.Connect("admin", duplex: false);
            var agentGuid = Guid.NewGuid();

            // A new GUID has no connected agent. The fault's detail carries the GUID asked for, so
            // callers can tell which agent failed.
            var fault = Assert.Throws<FaultException<AgentUnavailableFault>>(() => service.TestCredentials(agentGuid, "DOMAIN", "backup", "secret"));
            Assert.Equal(agentGuid, fault.Detail.AgentGuid);
        }

        [Fact]
        public void AnAgentSubscribingWhileTheLicenceIsDisabled_GetsTheShieldedFault()
        {
            // No CommonFaults behaviour is added here, so the fault arrives untyped. The operation
            // timeout set next bounds the wait.
            var factory = new DuplexChannelFactory<ManagementServer.Service.Library.AgentService.IAgentService>(new InstanceContext(new object()), new NetTcpBinding(SecurityMode.None), new EndpointAddress(fixture.AgentAddress));
            var agent = factory.CreateChannel();
            ((IClientChannel)agent).OperationTimeout = TimeSpan.FromSeconds(10);

            var fault = Assert.Throws<FaultException>(() => agent.Subscribe(Guid.NewGuid(), "backup-host", string.Empty));
            // Takes the text after "Error ID: ", e.g. "Error ID: abc" gives "abc". The log must
            // then hold "HandlingInstanceID: abc".
            var errorId = fault.Message.Substring(fault.Message.IndexOf("Error ID: ") + "Error ID: ".Length);
            Assert.Contains("HandlingInstanceID: " + errorId, System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ManagementService.Tests.log")));
        }

        [Fact]
        public void AUserWhoseRoleLacksThePermission_GetsPermissionFault()
        {
            using (var context = fixture.OpenDatabase())
            {
                var store = new ApplicationUserStore(context, NullLogger<ApplicationUserStore>.Instance);
                // The user is made with no role, so every permission check below fails. .Result
                // blocks until the store finishes.
                Assert.True(store.CreateAsync(new ApplicationUser { UserName = "operator", Email = "operator@example.org", Enabled = true }, CancellationToken.None).Result.Succeeded);
            }

            var service = fixture.Connect("operator", duplex: false);

            Assert.Throws<FaultException<PermissionFault>>(() => service.GetAllUsers());
            // A write is refused as well as a read, each with the typed fault.
            Assert.Throws<FaultException<PermissionFault>>(() => service.UpdateApplicationSettings(new ApplicationSettings()));
        }

        [Fact]
        public void LicenseActivation_WithoutALicenseServer_GivesLicenseServerUnavailableFault()
        {
            var client = fixture.Connect("admin");
            // A freshly initialized database has no enabled licence.
            Assert.False(client.GetLicense().Enabled);

            // A request-reply client is used here so the typed fault is read as the call's reply.
            Assert.Throws<FaultException<LicenseServerUnavailableFault>>(() => fixture.Connect("admin", duplex: false).ActivateLicense("Admin", "Example Ltd", "admin@example.org", "KEY-1", null, false, null));
        }
    }
}
