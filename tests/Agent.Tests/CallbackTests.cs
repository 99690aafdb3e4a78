/*
 * Builds the agent's services once per test class and drives them through the agent callback, in
 * the way the management server calls it. The fixture points the engine's data at a temp folder
 * and writes a source tree of two small files. It then resolves the callback, callback support,
 * backup client service and raw calls from one service provider, which it also hands to
 * AgentServiceClientSingleton. Tests that need backed-up data read Backup, whose lazy value runs
 * Job1 at most once per fixture. A job's end is found by comparing the engine's latest recorded
 * entry before and after a start, so each start must read that entry first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using ALVONO;
using BackupClientEngineControlLib;
using Encryption;
using ManagementServer.Agent.Service.AgentService;
using ManagementServer.Agent.Service.Client;
using ManagementServer.Agent.Service.Client.Exceptions;
using ManagementServer.Agent.Service.Client.Services;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// The agent as its service builds it, over the backup engine stand-in in a folder of its own; one backup job
    /// (from a backup policy, started the way the management server starts it) is run once for the tests that
    /// need backed-up data.
    /// </summary>
    public sealed class AgentFixture
    {
        /// <summary>
        /// Runs Job1 on the first read of Backup only; later reads return the same job log id, so
        /// tests sharing the fixture never start a second backup.
        /// </summary>
        private readonly Lazy<long> backup;

        public AgentFixture()
        {
            // A GUID-named folder under the temp path keeps this fixture's engine data, source and
            // destination apart from every other run.
            Root = Path.Combine(Path.GetTempPath(), "agent-tests-" + Guid.NewGuid().ToString("N"));
            // Removes any cmcPolicies.xml left in the output folder by an earlier run, so the
            // fixture does not begin with a policy file it did not write.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cmcPolicies.xml"));
            // Set before any service is built or resolved below, so the engine data lives under
            // Root.
            Environment.SetEnvironmentVariable("BACKUP_ENGINE_DATA", Path.Combine(Root, "engine"));
            Source = Directory.CreateDirectory(Path.Combine(Root, "source")).FullName;
            Destination = Directory.CreateDirectory(Path.Combine(Root, "destination")).FullName;
            // "first file" is 10 characters, the size the restore listing test expects for a.txt.
            File.WriteAllText(Path.Combine(Source, "a.txt"), "first file");
            // With a.txt this makes two files, the count both the job summary and the backup set
            // must report; b.txt is the only file under sub, which the restore test selects.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(Source, "sub")).FullName, "b.txt"), "second file");

            // Only the logger is registered here; every other service the tests use is resolved
            // from this provider.
            Services = new DefaultServiceCollection().AddSingleton<ILogger>(new Log4NetLogger()).BuildServiceProvider();
            // A static property, so the last fixture built sets the provider for the whole
            // process.
            AgentServiceClientSingleton.ServiceProvider = Services;
            Callback = Services.GetRequiredService<IAgentServiceCallback>();
            CallbackSupport = Services.GetRequiredService<ICallbackSupport>();
            BackupClientService = Services.GetRequiredService<IBackupClientService>();
            RawCalls = Services.GetRequiredService<IRawCalls>();
            backup = new Lazy<long>(() => RunBackupJob("Job1", 1));
        }

        public string Root { get; }
        public string Source { get; }
        public string Destination { get; }
        public IServiceProvider Services { get; }
        public IAgentServiceCallback Callback { get; }
        public ICallbackSupport CallbackSupport { get; }
        public IBackupClientService BackupClientService { get; }
        public IRawCalls RawCalls { get; }

        /// <summary>The id of the job log entry of the backup run for these tests.</summary>
        public long Backup => backup.Value;

        /// <summary>Adds a backup job for the source folder, starts it and waits for the engine to end it.</summary>
        public long RunBackupJob(string name, long policyId)
        {
            // No schedule, one included selection ("+") of the source folder and the destination
            // folder as the device, so the job runs only when it is started below.
            var policy = new BackupPolicy
            {
                BasicData = new BackupPolicyBasicData { PolicyId = policyId, PolicyName = name, LastModified = DateTime.Now },
                Device = new BackupPolicyDevice { DevicePath = Destination, MediaName = "Media1", SessionName = "Set1" },
                Selections = new[] { new BackupPolicySelection { SelectionType = "+", Path = Source } },
                Settings = new BackupPolicySetting(),
                Schedule = new BackupPolicySchedule { ScheduleType = ScheduleType.None }
            };
            // AddJob must hand back the policy id it was given, because the job is then started by
            // that id.
            Assert.Equal(policyId, Callback.AddJob(policy));
            // Read before the start, so the wait below can tell the new job's entry apart from
            // whatever was recorded last.
            var before = RawCalls.GetLatestRecorded(false);
            Callback.StartBackupJob(policyId);
            return WaitForEndedJob(before, TimeSpan.FromSeconds(60));
        }

        /// <summary>
        /// Polls the engine's latest recorded entry every 500 ms and returns it as soon as it
        /// differs from before; any change counts, not only a larger id. Throws TimeoutException if
        /// the timeout passes first; a 60 s timeout, for example, allows about 120 polls.
        /// </summary>
        public long WaitForEndedJob(int before, TimeSpan timeout)
        {
            var until = DateTime.Now + timeout;
            while (DateTime.Now < until)
            {
                var latest = RawCalls.GetLatestRecorded(false);
                if (latest != before)
                {
                    return latest;
                }
                Thread.Sleep(500);
            }
            throw new TimeoutException("The engine ended no job.");
        }
    }

    /// <summary>
    /// xUnit gives every test in this class the same AgentFixture, so backed-up data, jobs and
    /// devices persist between tests, and the device tests therefore use distinct names.
    /// </summary>
    public class CallbackTests : IClassFixture<AgentFixture>
    {
        private readonly AgentFixture agent;

        public CallbackTests(AgentFixture agent)
        {
            this.agent = agent;
        }

        [Fact]
        public void Browse_lists_the_local_disks_and_the_network_folder_and_the_backup_destinations()
        {
            var sources = agent.Callback.HandleGetBackupSourceObjects(string.Empty, 1);
            Assert.Contains(sources, s => s.Name == "/" && s.Type == BackupSourceObjectType.Folder);
            Assert.Contains(sources, s => s.Name == "Network" && s.Path == "Network");

            var destinations = agent.Callback.HandleGetBackupDestinationObjects(null, 31);
            Assert.Contains(destinations, d => d.Name == "/" && d.HasChildren);
        }

        [Fact]
        public void A_started_backup_job_runs_on_the_engine_and_its_log_reports_the_files()
        {
            // Reading Backup starts Job1 unless an earlier test in this class has already run it.
            var jobId = agent.Backup;

            // Policy id 1 is the id the fixture's Job1 was added with.
            var job = Assert.IsType<BackupJob>(agent.Callback.GetJob(1));
            Assert.Equal("Job1", job.Name);
            Assert.True(job.CanStart);

            int entries;
            // The job log id is a long but GetJobStatus takes an int; entries receives a count
            // that this test does not check.
            var state = agent.RawCalls.GetJobStatus((int)jobId, out entries);
            Assert.Equal("Job1", state.JobName);
            Assert.Equal(ManagementServer.Agent.Service.AgentService.JobType.Backup, state.JobType);
            Assert.True(state.Succeeded && state.EndTime >= state.StartTime);
            using (var summary = new LogTransforms.XmlSummaryReader(state.LogPath, state.JobIdHex, LogTransforms.XslTransformer.HtmlSummaryOnlyFormatFile))
            {
                summary.Read();
                // Two files: a.txt and sub/b.txt.
                Assert.Equal(2, summary.Summary.FilesCompleted);
            }

            // No job was ever added with id 99, so starting it must throw instead of returning.
            Assert.Throws<JobNotFoundException>(() => agent.Callback.StartBackupJob(99));
        }

        [Fact]
        public void A_network_device_is_added_listed_and_deleted_and_an_unreachable_one_is_refused()
        {
            // The password reaches the agent encrypted; the listing later must decrypt back to the
            // same text.
            var device = new AgentNetworkDevice { Name = "Share1", Path = agent.Destination, UserName = "user", Domain = string.Empty, Password = EncryptionUtility.Encrypt("secret") };

            var added = agent.Callback.HandleAddNewDevice(device);
            Assert.Equal("Success", added.DeviceStatusType);
            var listed = agent.Callback.HandleGetAgentDevices().OfType<AgentNetworkDevice>().Single(d => d.Name == "Share1");
            Assert.Equal(agent.Destination, listed.Path);
            Assert.Equal("secret", EncryptionUtility.Decrypt(listed.Password));

            // Deleting with the same device object must succeed and leave no Share1 in the
            // listing.
            Assert.Equal("Success", agent.Callback.HandleDeleteDevice(device).DeviceStatusType);
            Assert.DoesNotContain(agent.Callback.HandleGetAgentDevices(), d => d.Name == "Share1");

            // Root/missing is never created, so the agent must refuse the device with a message
            // that the path was not found.
            var unreachable = agent.Callback.HandleAddNewDevice(new AgentNetworkDevice { Name = "Share2", Path = Path.Combine(agent.Root, "missing"), Password = string.Empty });
            Assert.Equal("Failure", unreachable.DeviceStatusType);
            Assert.Contains("was not found", unreachable.DeviceStatus);
        }

        [Fact]
        public void A_delete_request_for_a_network_device_the_agent_lacks_adds_no_device()
        {
            // A device flagged as deleted and pending deletion, named Share3, which no earlier
            // step added to the agent.
            var device = new AgentNetworkDevice { Name = "Share3", Path = agent.Destination, UserName = "user", Domain = string.Empty, Password = EncryptionUtility.Encrypt("secret"), IsDeleted = true, DeviceStatusType = ManagementServer.Common.DeviceStatusType.DeleteDevicePending };

            // Passed in a device list the way agent settings arrive; the agent must not add a
            // device it receives only as a delete request.
            agent.Services.GetRequiredService<IDeviceManager>().ProcessDeviceList(new AgentSettings { Devices = new AgentDevice[] { device } });

            Assert.DoesNotContain(agent.Callback.HandleGetAgentDevices(), d => d.Name == "Share3");
        }

        [Fact]
        public void Restore_lists_media_sets_and_files_and_restores_a_selection_elsewhere()
        {
            // Forces the lazy backup run; the value itself is not needed.
            agent.Backup.ToString();

            // Null lists the top level, the volumes; passing a volume back in lists its backup
            // sets.
            var media = agent.Callback.HandleGetRestoreMediaList(null);
            var volume = Assert.Single(media, m => m.Media == "Media1");
            Assert.Equal(RestoreMediaType.Volume, volume.Type);
            var set = agent.Callback.HandleGetRestoreMediaList(volume).First(m => m.Media == "Set1");
            Assert.Equal(RestoreMediaType.BackupSet, set.Type);
            // Two files, matching the source tree the fixture wrote.
            Assert.Equal(2, set.TotalFiles);

            // Converts the source path into the form the restore listing is queried with:
            // backslashes and no leading separator. For example, "/tmp/agent-tests-x/source"
            // becomes "tmp\agent-tests-x\source".
            var sourceFolder = agent.Source.Replace('/', '\\').TrimStart('\\');
            // The last argument is an encrypted empty string, not a plain one.
            var files = agent.Callback.HandleGetRestoreObjects(volume, "Set1", sourceFolder, EncryptionUtility.Encrypt(string.Empty));
            // 10 bytes is the length of "first file"; sub is listed as a folder, not expanded.
            Assert.Contains(files, f => f.Name == "a.txt" && f.Type == BackupSourceObjectType.File && f.SizeInBytes == 10);
            Assert.Contains(files, f => f.Name == "sub" && f.Type == BackupSourceObjectType.Folder);

            // A folder under Root that does not exist yet; GetFiles below would fail unless the
            // restore creates it.
            var redirect = Path.Combine(agent.Root, "restored");
            // Read before the start, so WaitForEndedJob returns the restore's own entry.
            var before = agent.RawCalls.GetLatestRecorded(false);
            var status = agent.Callback.HandleStartRestoreJob(new RestorePolicy
            {
                Media = volume,
                SessionName = "Set1",
                Selections = new BasePolicySelection[] { new BackupPolicySelection { SelectionType = "+", Path = Path.Combine(agent.Source, "sub") } },
                Settings = new RestorePolicySettings { RestoreLocation = ManagementServer.Agent.Service.AgentService.RestoreLocation.RestoreToRedirectPath, RestoreRedirect = redirect, RestoreFileExist = OverWriteMode.OverwriteAlways }
            });
            Assert.Equal(StartJobStatus.Success, status);
            agent.WaitForEndedJob(before, TimeSpan.FromSeconds(30));

            // Searches all subfolders, wherever beneath the redirect folder the restore placed the
            // file; exactly one file must be found, and it must hold "second file".
            var restored = Directory.GetFiles(redirect, "*", SearchOption.AllDirectories);
            Assert.Equal("second file", File.ReadAllText(Assert.Single(restored)));
        }

        [Fact]
        public void Hypervisor_calls_are_refused_while_the_engine_permits_no_virtualization()
        {
            // Both the read and the add are refused with the same exception.
            Assert.Throws<VirtualizationNotPermittedException>(() => agent.Callback.GetHypervisors());
            Assert.Throws<VirtualizationNotPermittedException>(() => agent.Callback.AddHypervisor(new VMwareHypervisor { Name = "vc" }, true));
        }

        [Fact]
        public void A_license_key_the_engine_refuses_is_reported_as_a_fault_and_the_trial_start_is_kept()
        {
            // The refused key comes back to the caller as a FaultException<AgentFault> whose
            // detail says it is not valid, and the license type stays Trial.
            var fault = Assert.Throws<FaultException<AgentFault>>(() => agent.Callback.HandleUpdateBackupClientLicense("AAAA-BBBB"));
            Assert.Contains("not valid", fault.Detail.Message);
            Assert.Equal("Trial", agent.CallbackSupport.GetApplicationInformation().LicenseType);

            // Called twice: the first call marks the trial as started, and the second must not
            // move its recorded start time.
            agent.CallbackSupport.SetEvalStarted();
            NS_REG_INFO first;
            agent.BackupClientService.GetRegistrationInfo(out first);
            Assert.Equal(1, first.regHasStartedTrial);
            agent.CallbackSupport.SetEvalStarted();
            NS_REG_INFO second;
            agent.BackupClientService.GetRegistrationInfo(out second);
            Assert.Equal(first.regStartTrialTime, second.regStartTrialTime);
        }
    }
}
