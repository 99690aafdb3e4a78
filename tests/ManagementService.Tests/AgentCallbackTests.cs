/*
 * Runs an agent's callback against the agent service hosted by ServiceFixture. ConnectAgent
 * inserts an agents row and sets a service provider on AgentServiceClientSingleton. It then
 * resolves the callback from that provider, opens a net.tcp duplex client and polls the database
 * until the row shows IsConnected. The first test adds a device through a management client and
 * checks its password in the engine and in the stored row. It then hands the callback a backup
 * policy, starts it by name and polls until the job's media is listed. The second test sends the
 * agent's own device report and checks the local device stays stored. Both tests point
 * BACKUP_ENGINE_DATA at a fresh temporary folder and abort the agent client at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Encryption;
using ManagementServer.Agent.Service.Client;
using ManagementServer.Agent.Service.Client.Services;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using AgentLocalDevice = ManagementServer.Service.BLL.Models.Agent.Devices.AgentLocalDevice;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using AgentContract = ManagementServer.Agent.Service.AgentService;

namespace ManagementService.Tests
{
    /// <summary>
    /// The agent's own callback connected to the agent service over net.tcp, answering the management service's calls
    /// on the backup engine stand-in. The licence stand-in refuses every Subscribe, so the agent starts behind that
    /// check, from the agents row a passed Subscribe writes.
    /// </summary>
    public class AgentCallbackTests : IClassFixture<ServiceFixture>
    {
        private readonly ServiceFixture fixture;

        public AgentCallbackTests(ServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void AConnectedAgent_AddsADevice_RunsAStartedBackupJob_AndListsItsRestoreMedia()
        {
            var root = Path.Combine(Path.GetTempPath(), "agent-callback-tests-" + Guid.NewGuid().ToString("N"));
            var source = Directory.CreateDirectory(Path.Combine(root, "source")).FullName;
            var destination = Directory.CreateDirectory(Path.Combine(root, "destination")).FullName;
            File.WriteAllText(Path.Combine(source, "a.txt"), "first file");
            // Set before ConnectAgent so the engine keeps its data under this test's own folder;
            // the variable is process-wide.
            Environment.SetEnvironmentVariable("BACKUP_ENGINE_DATA", Path.Combine(root, "engine"));
            // Clears a policy file kept in the base directory; File.Delete does not throw when the
            // file is absent.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cmcPolicies.xml"));
            var agentGuid = Guid.NewGuid();
            // The callback is kept so the test can hand it a job directly below.
            var agent = ConnectAgent(agentGuid, out var callback);
            var service = fixture.Connect("admin", duplex: false);

            var device = service.AddAgentDevice(agentGuid, new AgentLocalDevice { Name = "Backups", Path = destination, UserName = "u1", Password = "my password" });
            Assert.Equal("Success", device.DeviceStatusType);
            // The engine holds the password in plain text, the stored row holds it encrypted once.
            Assert.Equal("my password", EncryptionUtility.Decrypt(AgentServiceClientSingleton.DeviceManager.ReadNetworkDevice((int)BackupClientEngineControlLib.SDSMediaTypes.SDS_NETWORK_DISK, "Backups").Password));
            using (var context = fixture.OpenDatabase())
            {
                Assert.Equal("my password", EncryptionUtility.Decrypt(context.AgentLocalDevices.Single(d => d.Name == "Backups").Password));
            }
            // Matches on name, concrete type and the id AddAgentDevice returned, so a second
            // device with the same name would not pass.
            Assert.Contains(service.GetAgentDevices(agentGuid, true), d => d.Name == "Backups" && d is AgentLocalDevice && d.AgentDeviceId == device.AgentDeviceId);

            // The job as the agent keeps it once it has read the job's policy from the service.
            callback.AddJob(new AgentContract.BackupPolicy
            {
                BasicData = new AgentContract.BackupPolicyBasicData { PolicyId = 7, PolicyName = "Nightly", LastModified = DateTime.Now },
                Device = new AgentContract.BackupPolicyDevice { DevicePath = destination, MediaName = "Media1", SessionName = "Set1" },
                Selections = new[] { new AgentContract.BackupPolicySelection { SelectionType = "+", Path = source } },
                Settings = new AgentContract.BackupPolicySetting(),
                Schedule = new AgentContract.BackupPolicySchedule { ScheduleType = AgentContract.ScheduleType.None }
            });
            // The policy is started by the name given in AddJob; a different name would match no
            // job the agent holds.
            service.StartBackupPolicy(agentGuid, "Nightly");
            RestoreMedia volume = null;
            // volume is assigned inside the condition so the found media outlives the wait. If it
            // never appears within the wait's limit, volume stays null and the next assertion
            // fails.
            WaitUntil(() => (volume = service.GetRestoreMediaList(agentGuid, null).SingleOrDefault(m => m.Media == "Media1")) != null);

            // Listing with the media as parent gives its sessions. "Set1" is the SessionName from
            // the policy, and one file is expected because only a.txt was written to the source.
            Assert.Equal(1, service.GetRestoreMediaList(agentGuid, volume).Single(m => m.Media == "Set1").TotalFiles);
            agent.Abort();
        }

        [Fact]
        public void ALocalDevice_IsKeptAtTheAgentsReport()
        {
            var root = Path.Combine(Path.GetTempPath(), "agent-callback-tests-" + Guid.NewGuid().ToString("N"));
            var path = Directory.CreateDirectory(Path.Combine(root, "destination")).FullName;
            Environment.SetEnvironmentVariable("BACKUP_ENGINE_DATA", Path.Combine(root, "engine"));
            var agentGuid = Guid.NewGuid();
            var agent = ConnectAgent(agentGuid, out _);
            Assert.Equal("Success", fixture.Connect("admin", duplex: false).AddAgentDevice(agentGuid, new AgentLocalDevice { Name = "Local1", Path = path }).DeviceStatusType);

            // The agent's report as AgentServiceClientSingleton.ReportBackupClientServiceStatus sends it.
            var devices = new List<AgentContract.AgentDevice>();
            // Fills the list by reference with the devices the callback knows, which now include
            // Local1.
            AgentServiceClientSingleton.CallbackSupport.GetDeviceListEx(ref devices);
            // Operating system information is sent empty; only the device list matters to the
            // assertion.
            agent.SendReceiveAgentSettings(agentGuid, new AgentContract.AgentSettings { ApplicationInformation = AgentServiceClientSingleton.CallbackSupport.GetApplicationInformation(), OperatingSystemInformation = new AgentContract.OperatingSystemInformation(), Devices = devices.ToArray() });

            using (var context = fixture.OpenDatabase())
            {
                Assert.Contains(context.AgentLocalDevices, d => d.Name == "Local1" && d.Path == path);
            }
            agent.Abort();
        }

        /// <summary>
        /// The agents row a passed Subscribe writes, and the agent's own callback connected through KeepConnection.
        /// </summary>
        private AgentContract.AgentServiceClient ConnectAgent(Guid agentGuid, out AgentContract.IAgentServiceCallback callback)
        {
            using (var context = fixture.OpenDatabase())
            {
                // The row must exist before connecting, since the wait below reads it with Single,
                // which throws when no row matches.
                context.agents.Add(new agent { AgentGuid = agentGuid, MachineName = "agent-host", FriendlyName = "agent-host", GroupId = 1, BackupClientVersionNumber = "12.0", CreationDate = DateTime.UtcNow, LastActivityDate = DateTime.UtcNow });
                context.SaveChanges();
            }

            var services = new DefaultServiceCollection().AddSingleton<ALVONO.ILogger>(new Log4NetLogger()).BuildServiceProvider();
            // The provider is static on the singleton, so each call replaces the one an earlier
            // test set.
            AgentServiceClientSingleton.ServiceProvider = services;
            callback = services.GetRequiredService<AgentContract.IAgentServiceCallback>();
            // The InstanceContext routes the service's calls to the callback; SecurityMode.None
            // matches the host's binding.
            var agent = new AgentContract.AgentServiceClient(new InstanceContext(callback), new NetTcpBinding(SecurityMode.None), new EndpointAddress(fixture.AgentAddress));
            agent.KeepConnection(agentGuid);
            WaitUntil(() =>
            {
                // A fresh context each poll reads IsConnected from the database rather than from
                // an earlier query's tracked entity.
                using (var context = fixture.OpenDatabase())
                {
                    return context.agents.Single(a => a.AgentGuid == agentGuid).IsConnected;
                }
            });
            return agent;
        }

        private static void WaitUntil(Func<bool> condition)
        {
            // Checks every 500 ms for up to 60 seconds, always at least once. On timeout it
            // returns silently, leaving the caller's assertions to fail.
            for (var until = DateTime.Now.AddSeconds(60); !condition() && DateTime.Now < until; Thread.Sleep(500))
            {
            }
        }
    }
}
