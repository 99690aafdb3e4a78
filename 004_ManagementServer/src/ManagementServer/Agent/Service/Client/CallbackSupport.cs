/*
 * Connects management-server requests to a local backup client engine reached through
 * IBackupClientService. It covers trial registration, credential and email tests, job status and
 * control, licensing, script and device listing, restore browsing, restore job start and restart
 * of the backup service. Many methods catch engine exceptions and log them through ILogger,
 * returning a default or a partly filled list. UpdateClientLicense, GetDRImageType,
 * TestDRSecretKey and RestartBackupService throw instead. Restore work is stateful: GetSessionInfo
 * finds a named media and backup set, SelectSession opens it into the static sdsStore, and
 * GetRestoreObjects reuses that store while the static runningMediaName and runningDevLocation
 * match the request. StartRestoreJob runs the same find-and-open steps, then BuildRestoreScript
 * writes a script file that the engine is told to run.
 */
namespace ManagementServer.Agent.Service.Client {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BackupClientEngineControlLib;
    using ALVONO;
    using AgentService;
    using Encryption;
    using JobType = BackupClientEngineControlLib.JobType;
    using RestoreFinalizeDatabase = BackupClientEngineControlLib.RestoreFinalizeDatabase;
    using RestoreLocation = BackupClientEngineControlLib.RestoreLocation;
    using System.IO;

    #region ICallbackSupport interface

    /// <summary>
    /// Contract that callers use to reach the client engine. CallbackSupport implements it and also
    /// adds TestDRSecretKey, which this interface does not declare.
    /// </summary>
    public interface ICallbackSupport {
        Guid AgentGuid { get; set; }
        void SetEvalStarted();
        bool TestCredentials(string domain, string user, string password);
        bool TestEmailSettings(BasePolicySettings settings, string smtpPassword);
        bool IsAgentBusy();
        NS_JOBSTATUS GetJobStatus();
        ApplicationInformation GetApplicationInformation();
        void UpdateClientLicense(string licenseKey);
        /// <summary>
        /// The ref List parameters here and below are filled by appending to the caller's list
        /// rather than by replacing it.
        /// </summary>
        void GetScriptList(ref List<string> scriptList);
        void GetDeviceList(ref List<BackupDestinationObject> deviceList, bool onlySystem);
        void GetDeviceListEx(ref List<AgentDevice> agentDevices);
        void JobStart(string jobName);
        void JobStop();
        void GetRestoreMediaList(ref List<RestoreMedia> restoreMediaList, RestoreMedia restoreMedia);
        void GetRestoreObjects(ref List<BackupSourceObject> backupSourceObjects, RestoreMedia media, string sessionName, string inpath, string secretKey);
        StartJobStatus StartRestoreJob(RestorePolicy restorePolicy);
        void GetRunningJobInfo(ref string scriptName, ref int jobId);
        string JobIdToName(long jobId);
        bool AreDevicesReadOnly(ref string deviceStatus);
        bool RestartBackupService();
        void GetDRImageType(string baseFile, ref DrEncodingType encType, ref DrImageType imgType);
    }

    #endregion ICallbackSupport interface

    public class CallbackSupport : ICallbackSupport {
        private static readonly string GeneralCategoryName = "General";
        private static readonly string VirtualizationCategoryName = "Virtualization";

        /// <summary>
        /// OEM id from GetClientDetail for which GetDeviceList and GetDeviceListEx invert the
        /// license's localBackup flag before deciding whether local disks are offered.
        /// </summary>
        private const int UdpAgentOemId = 2;

        /// <summary>
        /// Media name and device location of the store last opened by GetRestoreObjects. Both are
        /// static, so all instances share them, and each call compares them with the requested
        /// media to decide whether to reopen the session.
        /// </summary>
        private static string runningMediaName = string.Empty;
        private static string runningDevLocation = string.Empty;

        /// <summary>
        /// Store handle written by SelectSession and read by the object find calls in
        /// GetRestoreObjects. Because it is static, it always holds the store most recently opened
        /// by any instance, including one opened by StartRestoreJob.
        /// </summary>
        private static SdsStore sdsStore;

        private readonly ILogger logger;
        private readonly IDeviceManager deviceManager;
        private readonly IPolicyManager policyManager;
        private readonly IRawCalls rawCalls;
        private readonly IBackupClientService backupClientService;
        private readonly IConfiguration virtualizationConfiguration;

        public Guid AgentGuid { get; set; }

        /// <summary>
        /// Only stores its collaborators and checks none of them for null, so a missing service
        /// shows up only when a method first uses it.
        /// </summary>
        public CallbackSupport(ILogger logger, IDeviceManager deviceManager, IPolicyManager policyManager, IBackupClientService backupClientService, IConfiguration virtualizationConfiguration, IRawCalls rawCalls) {
            this.logger = logger;
            this.deviceManager = deviceManager;
            this.policyManager = policyManager;
            this.backupClientService = backupClientService;
            this.virtualizationConfiguration = virtualizationConfiguration;
            this.rawCalls = rawCalls;
        }

        /// <summary>
        /// Convenience method for decrypting the stored secret values of a backup policy.
        /// </summary>
        public static BackupPolicySetting DecryptPolicySettings(BackupPolicySetting policySettings) {
            if (policySettings == null) {
                throw new ArgumentNullException("policySettings");
            }

            // The four secret fields are overwritten in place, so the object passed in now holds
            // plain values and is also the one returned. Calling this a second time on the same
            // object would pass those plain values to Decrypt.
            policySettings.RunAsPassword = EncryptionUtility.Decrypt(policySettings.RunAsPassword);
            policySettings.SecretKey = EncryptionUtility.Decrypt(policySettings.SecretKey);
            policySettings.EmailSMTPPassword = EncryptionUtility.Decrypt(policySettings.EmailSMTPPassword);
            policySettings.NetworkCredentialsPassword = EncryptionUtility.Decrypt(policySettings.NetworkCredentialsPassword);

            return policySettings;
        }

        /// <summary>
        /// Convenience method for decrypting the stored secret values of a restore policy.
        /// </summary>
        public static RestorePolicySettings DecryptPolicySettings(RestorePolicySettings policySettings) {
            if (policySettings == null) {
                throw new ArgumentNullException("policySettings");
            }

            // BuildRestoreScript calls this on restorePolicy.Settings, so the caller's
            // RestorePolicy holds decrypted values once a restore script has been built.
            policySettings.RunAsPassword = EncryptionUtility.Decrypt(policySettings.RunAsPassword);
            policySettings.SecretKey = EncryptionUtility.Decrypt(policySettings.SecretKey);
            policySettings.EmailSMTPPassword = EncryptionUtility.Decrypt(policySettings.EmailSMTPPassword);
            policySettings.NetworkCredentialsPassword = EncryptionUtility.Decrypt(policySettings.NetworkCredentialsPassword);

            return policySettings;
        }

        public void SetEvalStarted() {
            try {
                NS_REG_INFO regInfo;
                backupClientService.GetRegistrationInfo(out regInfo);
                // The trial start time is written only while regHasStartedTrial is 0. This method
                // itself changes only regStartTrialTime and leaves the flag as read.
                if (regInfo.regHasStartedTrial == 0) {
                    // DateTimeToLong turns local DateTime.Now into the engine's long time value.
                    // JobStart and BuildRestoreScript use the same conversion.
                    regInfo.regStartTrialTime = BackupClientService.DateTimeToLong(DateTime.Now);
                    backupClientService.PutRegistrationInfo(ref regInfo);
                }
            }
            catch (Exception ex) {
                // Failures are logged and swallowed, so the caller gets no sign that the trial
                // start was not stored.
                logger.Error(String.Format("Error updating reginfo regStartTrialDate member: {0}", ex.Message));
            }
        }

        public bool TestCredentials(string domain, string user, string password) {
            // rc stays 0 unless the engine sets it. An exception, or any engine result other than
            // 1, therefore yields false, and callers cannot tell a rejected credential from a
            // failed call.
            var rc = 0;

            try {
                backupClientService.CheckCredentials(domain, user, password, ref rc);
            }
            catch (Exception ex) {
                logger.Error(String.Format("Error Checking Credentials: {0}", ex.Message));
            }

            return rc == 1;
        }

        public bool TestEmailSettings(BasePolicySettings settings, string smtpPassword) {
            if (settings == null) {
                throw new ArgumentNullException("settings");
            }

            var rc = 0;
            var send_name = settings.EmailSendName;
            var send_from = settings.EmailSendFrom;
            var send_to = settings.EmailSendTo;
            var send_cc = settings.EmailSendCc;
            var smtp_host = settings.EmailSMTPHost;
            // Unset nullable settings fall back to defaults: no authentication, port 25, one
            // retry, timeout 5 and no SSL. BuildRestoreScript applies the same defaults to the
            // restore script.
            var iAuth = settings.EmailSMTPAuthenticate ?? false;
            var iPort = settings.EmailSMTPPort ?? 25;
            var username = settings.EmailSMTPUserName;
            var iRetry = settings.EmailRetries ?? 1;
            var iTimeInt = settings.EmailTimeout ?? 5;
            var iUseSSL = settings.EmailUseSsl ?? false;
            
            try {
                // The booleans go to the engine as 1 or 0. The password comes from the
                // smtpPassword parameter, not from settings.EmailSMTPPassword.
                backupClientService.TestEmail(send_name, send_from, send_to, send_cc, smtp_host, iAuth ? 1 : 0, iPort, username, smtpPassword, iRetry, iTimeInt, iUseSSL ? 1 : 0, ref rc);
            } catch (Exception ex) {
                logger.Error(String.Format("Error Checking Credentials: {0}", ex.Message));
            }

            // Same rule as TestCredentials: only rc equal to 1 counts as success, and a caught
            // exception leaves it at 0.
            return rc == 1;
        }

        public bool IsAgentBusy() {
            // Any positive engine job state counts as busy. StartRestoreJob repeats this test
            // inline, and exceptions from GetJobStatus are not caught here.
            return GetJobStatus().state > 0;
        }

        public NS_JOBSTATUS GetJobStatus() {
            NS_JOBSTATUS status = new NS_JOBSTATUS();

            // The engine fills the empty status by ref. There is no error handling, so exceptions
            // reach the caller.
            backupClientService.GetJobStatus(ref status);

            return status;
        }

        public ApplicationInformation GetApplicationInformation() {
            var deviceStatus = string.Empty;
            // AreDevicesReadOnly catches its own errors and answers true on any failure, so this
            // step cannot stop the method.
            var readOnly = AreDevicesReadOnly(ref deviceStatus);
            int oemId;
            string type;
            string versionNumber;
            int isVmReplicationEnabled;
            int isVmFileLevelBackupEnabled;
            int isVirtDashboardSupportedOs;
            string license;
            string licenseType;

            // Unlike GetOemId, this call is not wrapped in a try block, so an engine failure here
            // propagates to the caller.
            backupClientService.GetClientDetail(out oemId, out type, out versionNumber, out licenseType, out license,
                out isVmReplicationEnabled, out isVmFileLevelBackupEnabled, out isVirtDashboardSupportedOs);

            // The three integer flags become booleans through Convert.ToBoolean, so any nonzero
            // value, for example 2, reads as true.
            return new ApplicationInformation() {
                License = license,
                LicenseType = licenseType,
                Type = type,
                VersionNumber = versionNumber,
                OemId = oemId,
                DeviceSettingsAreReadOnly = readOnly,
                VirtualDashboardSupportedOs = Convert.ToBoolean(isVirtDashboardSupportedOs),
                IsVirtualMachineFileLevelBackupEnabled = Convert.ToBoolean(isVmFileLevelBackupEnabled),
                IsVirtualMachineReplicationEnabled = Convert.ToBoolean(isVmReplicationEnabled)
            };
        }

        public void UpdateClientLicense(string licenseKey) {
            var result = 0;
            var message = string.Empty;

            backupClientService.UpdateClientLicense(licenseKey, out result, out message);

            // A result of 0 means the engine refused the key: its message is logged and rethrown
            // as a plain Exception. Any nonzero result is taken as success.
            if (result == 0) {
                logger.Error(message);
                throw new Exception(message);
            }
        }

        public void GetScriptList(ref List<string> scriptList) {
            if (scriptList == null) {
                throw new ArgumentNullException("scriptList");
            }

            try {
                var rc = 0;
                string name;

                // The first call is made with rc at 0. The code then reads rc as the number of
                // scripts, and 0 returns at once with the list unchanged.
                backupClientService.GetScriptList(out name, JobType.JOB_BACKUP, ref rc);

                if (rc == 0) {
                    return;
                } else {
                    // Remove the file extension here since we don't want to do the same thing when we are
                    // comparing values later which would necessitate this step.
                    name = name.Substring(0, name.LastIndexOf('.'));
                    scriptList.Add(name);
                }

                // With rc 3 after the first call, the loop asks for indexes 1 and 2, giving three
                // names in all. The same rc variable serves as the index passed by ref.
                var nameCount = rc;

                rc = 1;

                for (; rc < nameCount; rc++) {
                    backupClientService.GetScriptList(out name, JobType.JOB_BACKUP, ref rc);
                    // Each name is cut at its last '.', so 'daily.v2.nbk' becomes 'daily.v2'. A
                    // name with no '.' makes Substring throw, which ends the loop through the
                    // catch and keeps the names already added.
                    name = name.Substring(0, name.LastIndexOf('.'));
                    scriptList.Add(name);
                }
            } catch (Exception ex) {
                // Errors are logged, not thrown, so the caller may receive a partial list.
                logger.Error(String.Format("Error: {0}", ex));
            }
        }

        public void JobStart(string jobName) {
            // The fixed-size arrays are the structure's character buffers: 100 UInt16 for the name
            // and run-as user, 4096 for the script path and seven entries for the day mask.
            // PutString writes into them below.
            NS_SCHEDULE nss = new NS_SCHEDULE() {
                schName = new UInt16[100],
                runAs = new UInt16[100],
                scriptPath = new UInt16[4096],
                dayOfWeekMask = new Int32[7],
                schMode = SchedMode.SM_RUN_ONCE
            };

            var now = DateTime.Now;
            var seconds = now.AddSeconds(15); // For whatever reason we need 15 seconds before job executes

            // With the clock at 10:00:00, the run-once schedule is set for 10:00:15.
            nss.startTime = BackupClientService.DateTimeToLong(seconds);

            BackupClientService.PutString(jobName, nss.schName);
            // The script path is built from the job name, so job 'Nightly' runs \cmc\Nightly.nbk.
            // GetScriptList strips the extension, so a listed name can be passed straight back
            // here.
            BackupClientService.PutString(String.Format(@"\cmc\{0}.nbk", jobName), nss.scriptPath);
            BackupClientService.PutString(String.Empty, nss.runAs);

            try {
                int rc = 0;
                // The rc filled by AddSchedule is not inspected. Only an exception is logged, so a
                // refusal reported through rc passes silently.
                backupClientService.AddSchedule(ref nss, out rc);
            } catch (Exception ex) {
                logger.Error(String.Format("Error: {0}", ex));
            }
        }

        public void JobStop() {
            try {
                // No job is named. The request carries only the immediate stop code, and errors
                // are logged only.
                this.backupClientService.StopJob(JobStopCode.NS_STOP_IMMEDIATELY);
            } catch (Exception ex) {
                logger.Error(String.Format("Error: {0}", ex));
            }
        }

        public void GetDeviceList(ref List<BackupDestinationObject> deviceList, bool onlySystem) {
            if (deviceList == null) {
                throw new ArgumentNullException("deviceList");
            }

            try {
                NS_DEVICES Devices;
                this.backupClientService.GetDevices(-1, out Devices);
                NS_LIC_INFO LicInfo;
                this.backupClientService.GetLicenseInfo(out LicInfo);
                // GetOemId answers 1 on error, which differs from UdpAgentOemId, so after such a
                // failure localBackup is used exactly as the license reports it.
                var oemId = GetOemId();

                if (oemId == UdpAgentOemId) {
					// We swap the value because we are inverting the 'localBackup' flag value when UDP agent is in play.
					// The UDP agent - for design reasons - interprets the 'localbackup' incorrectly so we handle it better in this middleware
					LicInfo.localBackup = (LicInfo.localBackup == 0) ? (byte)1 : (byte)0;
				}

                // Each engine device becomes one BackupDestinationObject, unless a case below
                // skips it with continue or sets allow to false.
                for (int i = 0; i < Devices.numDevices; i++) {
                    BackupDestinationObject backupDestinationObject = new BackupDestinationObject();
                    string devName = BackupClientService.GetString(Devices.device[i].name);

                    backupDestinationObject.Name = devName; 

                    string path = devName.Trim();

                    // The GetDevices method gives the driveletter a trailing ':\' so we trim it off here because the tree model
                    // adds it automatically elsewhere.
                    if (devName.IndexOf(':') == 1) {
                        if(devName.Length > 3) {
                            path = devName.Substring(0, 3);
                        }
                    }

                    backupDestinationObject.Path = path;
                    backupDestinationObject.HasChildren = false;

                    // allow decides whether the built entry is added. Only the local disk cases
                    // change it; the cases that continue drop the device before this check is
                    // reached.
                    bool allow = true;

                    switch (Devices.device[i].devtype) {
                        case NsMediaType.NS_REMOVABLE_DISK:
                            backupDestinationObject.HasChildren = true;
                            // Removable and fixed disks are listed only when localBackup is not 1
                            // after the possible inversion. For UdpAgentOemId, a reported 0
                            // becomes 1 and hides them.
                            allow = (LicInfo.localBackup != 1);
                            break;
                        case NsMediaType.NS_FIXED_DISK:
                            var len = devName.Length;

                            if (len > 3) {
                                // Ignore things like "C:\fm06-10" which seem to happen here
                                continue;
                            }

                            backupDestinationObject.HasChildren = true;
                            allow = (LicInfo.localBackup != 1);
                            break;
                        case NsMediaType.NS_NETWORK_DISK:
                            // Strip excessive network information which is normally added by the engine
                            if (devName != "Network") {
                                var networkDevicePath = string.Empty;

                                // Need the full path so it can be reconstituted for scheduling the job later.
                                // Would rather do it here instead of the caller from yet another network read call.
                                try {
                                    // If ReadNetworkDevice throws, networkDevicePath stays empty.
                                    // The device is then still added, with an empty Path.
                                    var d = this.deviceManager.ReadNetworkDevice(16, devName);
                                    // The stored path is appended to the name unchanged, so the
                                    // name 'NAS1' and the path '\share' give 'NAS1\share'.
                                    networkDevicePath = string.Format(@"{0}{1}", devName, d.Path);
                                } catch (Exception ex) {
                                    var msg =
                                        string.Format("Error reading current network device configuration data during GetDeviceList process: {0}", 
                                            ex.Message);
                                    this.logger.Error(msg);
                                }

                                backupDestinationObject.Path = networkDevicePath;
                            }
                            // A device named exactly 'Network' keeps its trimmed name as Path but
                            // is still marked as having children.
                            backupDestinationObject.HasChildren = true;
                            break;
                        case NsMediaType.NS_NETWORK_PATH:
                            backupDestinationObject.HasChildren = true;
                            break;
                        case NsMediaType.NS_NNWEB:
                        case NsMediaType.NS_GRID:
                            // Filter out fake drive (devices widget ini file device and the like)
                            // This allows the physical disk path and the web/grid device paths to be available
                            if(onlySystem) {
                                continue;
                            }
                            break;
                        // DVD, CD/DVD and sync disks keep allow true and HasChildren false, so
                        // they are listed as leaf entries with their name as path.
                        case NsMediaType.NS_DVD:
                            break;
                        case NsMediaType.NS_CDDVD:
                            break;
                        case NsMediaType.NS_SYNC_DISK:
                            break;
                    }

                    if (allow) {
                        deviceList.Add(backupDestinationObject);
                    }
                }
            } catch (Exception ex) {
                // An exception ends the whole loop. Devices added before it stay in the caller's
                // list.
                logger.Error(String.Format("Error in CallbackSupport::GetDeviceList: {0}", ex));
            }
        }
            
        public void GetDeviceListEx(ref List<AgentDevice> agentDevices) {
            if (agentDevices == null) {
                throw new ArgumentNullException("agentDevices");
            }

            try {
                // addedKeys holds type-prefixed names such as 'NWK|NAS1'. A device the engine
                // reports twice is added once, while the same name under two different types is
                // kept twice.
                var addedKeys = new List<string>();

                NS_DEVICES Devices;
                this.backupClientService.GetDevices(-1, out Devices);
                NS_LIC_INFO LicInfo;
                this.backupClientService.GetLicenseInfo(out LicInfo);
                var oemId = GetOemId();

                if (oemId == UdpAgentOemId) {
                    // We swap the value because we are inverting the 'localBackup' flag value when UDP agent is in play.
                    // The UDP agent - for design reasons - interprets the 'localbackup' incorrectly so we handle it better in this middleware
                    LicInfo.localBackup = (LicInfo.localBackup == 0) ? (byte)1 : (byte)0;
                }

                for (int i = 0; i < Devices.numDevices; i++) {
                    string nsDeviceName = BackupClientService.GetString(Devices.device[i].name);
                    string nsFileSystem = BackupClientService.GetString(Devices.device[i].filesys);
                    // Nonpositive sizes become null, so a totspace of 0 gives a Size of null
                    // rather than 0.
                    long? nsSize = Devices.device[i].totspace > 0 ? Devices.device[i].totspace : (long?)null;
                    long? nsFreeSpace = Devices.device[i].freespace > 0 ? Devices.device[i].freespace : (long?)null;
                    bool allow = true;

                    // Remote types build their own typed device and set allow to false, so the
                    // generic AgentSystemDevice at the end is not added as well. Local disks
                    // follow the localBackup rule, and any other type is added as a system device.
                    switch (Devices.device[i].devtype) {
                        case NsMediaType.NS_REMOVABLE_DISK:
                            allow = (LicInfo.localBackup != 1);
                            break;
                        case NsMediaType.NS_FIXED_DISK:
                            allow = (LicInfo.localBackup != 1);
                            break;
                        case NsMediaType.NS_NNWEB:
                            string key = ("NNW|" + nsDeviceName);

                            if (addedKeys.Contains(key)) {
                                // The XSP driver is not returning unique NsMedia.Devices for single and multiple RPS devices
                                continue;
                            }

                            addedKeys.Add(key);

                            try {
                                var d = new AgentXspDevice {
                                    Name = nsDeviceName,
                                    FileSystem = nsFileSystem,
                                    Size = nsSize,
                                    FreeSpace = nsFreeSpace
                                };

                                // ReadXspDevice completes d by ref. If it throws, the key is
                                // already recorded, so a later duplicate with the same name is
                                // skipped rather than tried again.
                                this.deviceManager.ReadXspDevice(8, ref d);

                                agentDevices.Add(d);
                            } catch (Exception ex) {
                                logger.Error(string.Format("Error reading xsp device configuration data: {0}", ex));
                                continue;
                            }

                            allow = false;
                            break;
                        case NsMediaType.NS_GRID:
                            // GRID devices are told apart by their class id text. An empty id adds
                            // nothing. An id containing neither 'ftpp:' nor 'webp:' reaches allow
                            // = false and so also adds nothing.
                            var deviceClassId = BackupClientService.GetString(Devices.device[i].classId);
                            
                            if (string.IsNullOrEmpty(deviceClassId)) {
                                continue;
                            }

                            if (deviceClassId.Contains("ftpp:")) {
                                key = ("FTP|" + nsDeviceName);

                                if (addedKeys.Contains(key)) {
                                    continue;
                                }

                                addedKeys.Add(key);

                                // FTP entries carry only the engine's name, file system and sizes.
                                // No device configuration is read for them.
                                var d = new AgentFtpDevice {
                                    Name = nsDeviceName,
                                    FileSystem = nsFileSystem,
                                    Size = nsSize,
                                    FreeSpace = nsFreeSpace
                                };

                                // No other data required here: Name, Size, Free, MediaType, Filesys

                                agentDevices.Add(d);
                            } else if (deviceClassId.Contains("webp:")) {
                                key = ("AMZ|" + nsDeviceName);

                                if (addedKeys.Contains(key)) {
                                    continue;
                                }

                                addedKeys.Add(key);

                                var d = new AgentAmazonS3Device {
                                    Name = nsDeviceName,
                                    FileSystem = nsFileSystem,
                                    Size = nsSize,
                                    FreeSpace = nsFreeSpace
                                };

                                // No other data required here: Name, Size, Free, MediaType, Filesys
                                
                                agentDevices.Add(d);
                            }

                            allow = false;
                            break;
                        case NsMediaType.NS_NETWORK_DISK:
                            key = ("NWK|" + nsDeviceName);

                            if (addedKeys.Contains(key)) {
                                continue;
                            }

                            addedKeys.Add(key);

                            try {
                                // Unlike the other remote types, this object comes from
                                // ReadNetworkDevice. Only its file system and sizes are replaced
                                // with the engine's values.
                                AgentNetworkDevice d = deviceManager.ReadNetworkDevice(16, nsDeviceName);
                                d.FileSystem = nsFileSystem;
                                d.Size = nsSize;
                                d.FreeSpace = nsFreeSpace;

                                agentDevices.Add(d);
                            } catch (Exception ex) {
                                logger.Error(string.Format("Error reading network device configuration data: {0}", ex));
                                continue;
                            }

                            // already added it in this method
                            allow = false;
                            break;
                    }

                    if (allow) {
                        var d = new AgentSystemDevice {
                            Name = nsDeviceName,
                            FileSystem = nsFileSystem,
                            Size = nsSize,
                            FreeSpace = nsFreeSpace
                        };

                        agentDevices.Add(d);
                    }
                }
            } catch (Exception ex) {
                // As in GetDeviceList, an exception ends the loop, and the devices already
                // appended stay in the list.
                logger.Error(string.Format("Error in CallbackSupport::GetDeviceListEx: {0}", ex));
            }
        }

        /// <summary>
        /// Without a media, lists the media the engine holds; for a volume, lists its backup sets.
        /// </summary>
        public void GetRestoreMediaList(ref List<RestoreMedia> restoreMediaList, RestoreMedia restoreMedia) {
            try {
                // With no media named, the top level is listed through FindMedia. A Volume lists
                // its backup sets through FindSessions. A BackupSet, or any other type, is only
                // logged, and the list is left unchanged.
                if (restoreMedia == null || string.IsNullOrEmpty(restoreMedia.Media)) {
                    // FindMedia, FindSessions and GetSessionInfo all search with this same device
                    // type value.
                    FindMedia(7927, ref restoreMediaList);
                } else if (restoreMedia.Type == RestoreMediaType.Volume) {
                    FindSessions(ref restoreMediaList, 7927, restoreMedia.Media);
                } else {
                    logger.Information("Error in GetRestoreMediaList - passed in RestoreMedia object in unexpected state, cannot process");
                }
            } catch (Exception e) {
                logger.Error(string.Format("Error in CallbackSupport::GetRestoreMediaList: {0}", e));
            }
        }

        /// <summary>
        /// Lists the folders and files of a backup set one level below inpath.
        /// </summary>
        public void GetRestoreObjects(ref List<BackupSourceObject> backupSourceObjects, RestoreMedia media, string sessionName, string inpath, string secretKey) {
            // path is never null from here on. inpath is still tested for null below, because
            // null, unlike an empty string, forces the session to be reopened.
            string path = string.Empty;
            if (!string.IsNullOrEmpty(inpath)) {
                path = inpath;
            }

            // The media and session are reopened only on a top-level request (null path) or when
            // the media or location differs from the last call. Otherwise the store opened earlier
            // in sdsStore is reused.
            if ((inpath == null) || (runningMediaName != media.Media) || (runningDevLocation != media.DeviceLocation)) {
                // The running values are updated before the session is opened. If SelectSession
                // then fails, a later call with a non-null path for the same media skips reopening
                // and uses whatever sdsStore holds.
                runningMediaName = media.Media;
                runningDevLocation = media.DeviceLocation;
                MediaRefs mref = new MediaRefs();
                // If no media and set match the names, mref and the returned SessionRefs keep
                // their default contents, and SelectSession is asked to open with those values.
                SessionRefs sref = GetSessionInfo(media.Media, sessionName, ref mref);

                if (!SelectSession(mref.Sdd, sref.Id)) {
                    logger.Error("Error selecting session based on current selections. Will not be able to drill filelist for restore.");
                    return;
                }
            }

            SdsFind findHandle;
            // The handle is closed and released after the loop ends on an empty name. An exception
            // goes to the bare catch instead, and the objects already found stay in the list.
            backupClientService.AllocateFind(out findHandle);

            try {
                string findResult;
                DateTime tm;
                SdsId objId = new SdsId();
                SdsId parentId;
                NS_OBJECTINFO objRefs;

                // One trailing backslash is removed before the lookup, so 'C:\' becomes 'C:' and
                // 'C:\Data\' becomes 'C:\Data'.
                if (path.EndsWith(@"\")) path = path.Substring(0, path.Length - 1);

                backupClientService.FindObjectFirst(findHandle, sdsStore, ref objId, path, out parentId, out objRefs);

                while (true) {
                    findResult = BackupClientService.GetString(objRefs.name);
                    // The engine marks the end of the listing with an empty name.
                    if (findResult.Length == 0) break;

                    string file;
                    // Children are joined with one backslash, so the path 'C:' and the name 'Data'
                    // give 'C:\Data'. At the top level the path is empty and the name stands
                    // alone.
                    if (path.EndsWith(@"\"))
                        file = path + findResult;
                    else if (path.Length > 0)
                        file = path + @"\" + findResult;
                    else file = findResult;

                    // Top-level drive entries such as 'C:' get a trailing backslash in both Name
                    // and Path, giving 'C:\', which the next request for that folder trims back to
                    // 'C:'.
                    if (findResult.EndsWith(":")) findResult = findResult + @"\";
                    if (file.EndsWith(":")) file = file + @"\";

                    // A modify time of 0 means no time, so it is shown as DateTime.MinValue
                    // instead of being converted.
                    if (objRefs.modifyTime == 0) {
                        tm = DateTime.MinValue;
                    } else {
                        tm = BackupClientService.LongToDateTime(objRefs.modifyTime);
                    }

                    // Containers become folders without a size; every other object becomes a file
                    // with its byte size.
                    if (objRefs.isContainer == 1) {
                        backupSourceObjects.Add(new BackupSourceObject() { Name = findResult, Path = file, Type = BackupSourceObjectType.Folder, Modified = tm });
                    } else {
                        backupSourceObjects.Add(new BackupSourceObject() { Name = findResult, Path = file, Type = BackupSourceObjectType.File, SizeInBytes = objRefs.size, Modified = tm });
                    }

                    backupClientService.FindObjectNext(findHandle, out parentId, out objRefs);
                }

                backupClientService.FindObjectClose(findHandle);
                backupClientService.ReleaseFind(findHandle);
            } catch {
                // no more files
            }
        }

        public StartJobStatus StartRestoreJob(RestorePolicy restorePolicy) {
            if (restorePolicy == null) {
                throw new ArgumentNullException("restorePolicy");
            }

            StartJobStatus returnValue = StartJobStatus.UnspecifiedError;
            NS_JOBSTATUS status = new NS_JOBSTATUS();

            backupClientService.GetJobStatus(ref status);

            // Any positive job state refuses the restore with AgentBusy before any media lookup.
            // This is the same test as IsAgentBusy.
            if (status.state > 0) {
                return StartJobStatus.AgentBusy;
            }

            // Get sessions 
            var script = string.Empty;
            var sessionName = restorePolicy.SessionName;
            var mediaName = restorePolicy.Media.Media;
            MediaRefs mr = new MediaRefs();
            SessionRefs sr = GetSessionInfo(mediaName, sessionName, ref mr);

            // This opens the store into the shared sdsStore, the same handle GetRestoreObjects
            // reads, without updating runningMediaName or runningDevLocation.
            if (!SelectSession(mr.Sdd, sr.Id)) {
                this.logger.Error("Error selecting session based on current selections. Will not be able to drill filelist for restore.");
                return returnValue;
            }

            // BuildRestoreScript decrypts restorePolicy.Settings in place and returns the path of
            // the script file it saved through script.
            if (!BuildRestoreScript(mr, sr, restorePolicy, ref script)) {
                this.logger.Error("Will not be able to run the restore job because script build failed.");
                return returnValue;
            }

            // The latest recorded value is read before the job starts. The loop below takes any
            // later change in it as proof that the engine began recording a job.
            var lgr = this.rawCalls.GetLatestRecorded(true);
            
            try {
                NS_JOBINFO JobInfo = new NS_JOBINFO();
                JobInfo.removeOnComplete = 0; //Dont remove job name
                JobInfo.scriptPath = new UInt16[4096];
                BackupClientService.PutString(script, JobInfo.scriptPath);
                // Success here only means the start call did not throw. The wait loop below can
                // still downgrade the result.
                this.backupClientService.StartJob(ref JobInfo);
                returnValue = StartJobStatus.Success;
            } catch (Exception ex) {
                returnValue = StartJobStatus.UnspecifiedError;
                this.logger.Error(string.Format("Error in StartRestoreJob : {0}", ex.Message));
            }

            if(returnValue == StartJobStatus.Success) {
                var i = 0;
                var passedStartup = false;

                // Up to 10 polls, three seconds apart, which is about 30 seconds in all. The
                // refreshed status is not examined by the loop.
                while(i < 10) {
                    this.backupClientService.GetJobStatus(ref status);

                    // There is a checking loop beginning anywhere from 45-60 seconds after a job
                    // has started that will bail the job out if a job recording event isn't generated
                    // So we attempt to catch a recording event start occuring for the supplied scriptName
                    // that we do above - thres 10 times waiting 3 seconds each time to find it     
                    var highestLgr = this.rawCalls.GetLatestRecorded(true);

                    if(lgr != highestLgr) { // Found one
                        passedStartup = true;
                        break;
                    }

                    i++;
                    System.Threading.Thread.Sleep(3000);
                }

                // If no change appeared within the 10 polls, the job is reported as
                // UnspecifiedError even though StartJob returned normally.
                if(!passedStartup) {
                    returnValue = StartJobStatus.UnspecifiedError;
                }
            }

            return returnValue;
        }

        public void GetRunningJobInfo(ref string scriptName, ref int jobId) {
            try {
                NS_JOBINFO ns_JobInfo;
                // The structure is passed by ref, so it first gets a 4096-entry path buffer and
                // zeroed ids.
                ns_JobInfo.scriptPath = new UInt16[4096];
                ns_JobInfo.jobId = 0;
                ns_JobInfo.schId = 0;
                ns_JobInfo.removeOnComplete = 0;
                this.backupClientService.GetJobInfo(ref ns_JobInfo);
                var workString = BackupClientService.GetString(ns_JobInfo.scriptPath);
                // An empty path leaves scriptName as the caller passed it, while jobId is still
                // overwritten.
                if (!string.IsNullOrEmpty(workString)) {
                    // The directory and last extension go first, then everything from the first
                    // remaining '.', so 'C:\cmc\Nightly.v2.nbk' gives 'Nightly'. A name beginning
                    // with '.' is kept whole, since the test needs a position above 0.
                    scriptName = Path.GetFileNameWithoutExtension(workString);

                    var periodPos = 0;
                    if ((periodPos = scriptName.IndexOf('.')) > 0) {
                        scriptName = scriptName.Substring(0, periodPos);
                    }
                }
                jobId = ns_JobInfo.jobId;
            } catch {
                this.logger.Error("RunningJobInfo returned no running job information.");
            }
        }

        public string JobIdToName(long jobId) {
            PolicyManager.PolicyState ps;

            // Linear scan of the policy state list. The first policy whose Id equals jobId
            // supplies the name, and no match gives an empty string, not null.
            foreach (var job in policyManager.GetPolicyStateList()) {
                if (job.Id == jobId) {
                    ps = job;
                    return ps.PolicyName;
                }
            }

            return string.Empty;
        }

        public bool AreDevicesReadOnly(ref string deviceStatus) {
            try {
                string profLoadedValue;
                int clientPropertyResult;
                string errorMessage;
                this.backupClientService.GetClientProperty(
                    0,
                    "CMCDeviceControl",
                    out profLoadedValue, out clientPropertyResult, out errorMessage);

                // On success the settings are read-only only when the value is exactly "0"; any
                // other value, such as "1" or an empty string, means editable. A failed lookup or
                // an exception answers read-only.
                if (clientPropertyResult == 1) {
                    return (profLoadedValue == "0");
                } else {
                    this.logger.Information(string.Format("Call to AreDevicesReadOnly failed: {0}\nDefaulting to device readonly mode.", errorMessage));
                    return true;	// Bummer - not sure how it can be false, but assume readonly true if not.
                }
            } catch (Exception ex) {
                this.logger.Error(string.Format("Error getting CMCDeviceControl setting: {0}\nDefaulting to device readonly mode. This may be corrected on next agent service start on the client.",
                    ex.Message));
                return true;		// again, assume readonly - not sure how it could be false when there is a failure like this though.
            }
        }

        public bool RestartBackupService() {
            string serviceName = GetServiceName();
            // Without a service name there is nothing to restart, so this throws instead of
            // returning false.
            if (string.IsNullOrEmpty(serviceName)) {
                throw new Exception("Unable to obtain service name from client.");
            }

            ServiceController.ServiceController sc = new ServiceController.ServiceController(serviceName);

            // The result reflects the Status read right after Restart returns. Only Running gives
            // true.
            sc.Restart();
            return (sc.Status == System.ServiceProcess.ServiceControllerStatus.Running);
        }

        public void GetDRImageType(string baseFile, ref DrEncodingType encType, ref DrImageType imgType) {
            // bIsFailure picks the prefix of the rethrown message. It starts true and is cleared
            // just before the engine's own error is thrown, so an engine-reported error gets
            // 'failed:' and any other exception gets 'encountered an unexpected error:'.
            bool bIsFailure = true;

            try {
                int lrc;
                string errStr;

                backupClientService.GetDRImageType(baseFile, out encType, out imgType, out lrc, out errStr);

                // lrc 0 marks an engine-reported failure, with its text in errStr. Any other value
                // means encType and imgType hold the engine's answer.
                if (lrc == 0) {
                    bIsFailure = false;
                    throw new Exception(errStr);
                }
            } catch (Exception ex) {
                var errMsg = bIsFailure ?
                    "GetDRImageType encountered an unexpected error:\n" :
                    "GetDRImageType failed:\n";
                errMsg += ex.Message;
                logger.Error(errMsg);
                // Every error is logged and rethrown as a new plain Exception carrying the
                // prefixed message, so callers see a single exception type.
                throw new Exception(errMsg);
            }
        }

        public bool TestDRSecretKey(string baseFile, string secretKey) {
            bool bIsFailure = true;

            try {
                int isValid;
                int lrc;
                string errStr;

                // Same error scheme as GetDRImageType. On success, only isValid equal to 1 means
                // the key is accepted for the image.
                backupClientService.TestDRSecretKey(baseFile, secretKey, out isValid, out lrc, out errStr);

                if (lrc == 0) {
                    bIsFailure = false;
                    throw new Exception(errStr);
                }

                return isValid == 1;
            } catch (Exception ex) {
                var errMsg = bIsFailure ?
                    "TestDRSecretKey encountered an unexpected error:\n" :
                    "TestDRSecretKey failed:\n";
                errMsg += ex.Message;
                logger.Error(errMsg);
                throw new Exception(errMsg);
            }
        }
        
        private void FindSessions(ref List<RestoreMedia> restoreMedias, int deviceType, string mediaName) {
            var devType = deviceType;
            SdsFind mediaKey;

            backupClientService.AllocateFind(out mediaKey);

            try {
                Instance mediaSet;
                SdsId prevMedId;
                NS_MEDIAINFO mediaInfo;

                // The media walk has no end test of its own. It leaves only on a name match or
                // through an exception, which the inner catch answers by closing the media find.
                // The outer catch releases the handle if FindMediaFirst itself fails.
                backupClientService.FindMediaFirst(mediaKey, devType, out mediaSet, out prevMedId, out mediaInfo);

                try {
                    while (true) {
                        var name = BackupClientService.GetString(mediaInfo.mediaName);

                        if (name == mediaName) {
                            SdsFind sessionKey;
                            backupClientService.AllocateFind(out sessionKey);

                            try {
                                SdsId sessionId;
                                NS_SESSIONINFO sessionInfo;

                                backupClientService.FindSessionFirst(sessionKey, mediaSet, ref prevMedId, out sessionId, out sessionInfo, 0);

                                try {
                                    while (true) {
                                        name = BackupClientService.GetString(sessionInfo.backupSetName);

                                        // Sets with an empty name are not added.
                                        if (name.Length > 0) {
                                            var ts = BackupClientService.LongToDateTime(sessionInfo.creationTime);
                                            // Each backup set carries its media's device unit as
                                            // DeviceLocation. GetRestoreObjects later compares
                                            // this value to decide whether the store must be
                                            // reopened.
                                            var deviceLocation = BackupClientService.GetString(mediaInfo.deviceUnit);

                                            restoreMedias.Add(new RestoreMedia {
                                                Media = name,
                                                Type = RestoreMediaType.BackupSet,
                                                CreatedOn = ts,
                                                TotalFiles = sessionInfo.iTotalFiles,
                                                TotalBytes = sessionInfo.iTotalBytes,
                                                DeviceLocation = deviceLocation,
                                                IsProtected = sessionInfo.bEncrypted != 0
                                            });
                                        }

                                        // The session walk stops at the first empty name or after
                                        // a set whose volID is 0, so sets reported after such an
                                        // entry are not listed.
                                        if (!(name.Length > 0) || sessionInfo.volID == 0) {
                                            backupClientService.FindSessionClose(sessionKey);
                                            break;
                                        }

                                        backupClientService.FindSessionNext(sessionKey, out sessionId, out sessionInfo, 0);
                                    }
                                } catch {
                                    backupClientService.FindSessionClose(sessionKey);
                                }
                            } catch {
                                backupClientService.ReleaseFind(sessionKey);
                            }

                            // After the first matching media the walk ends, so only one media's
                            // sets are listed even if several media share the name.
                            backupClientService.FindMediaClose(mediaKey);
                            break;
                        }

                        backupClientService.FindMediaNext(mediaKey, out mediaSet, out prevMedId, out mediaInfo);
                    }
                } catch {
                    backupClientService.FindMediaClose(mediaKey);
                }
            } catch {
                backupClientService.ReleaseFind(mediaKey);
            }
        }

        private SessionRefs GetSessionInfo(string mediaName, string sessionName, ref MediaRefs mr) {
            // returnValue and mr are filled only when a set named sessionName is found on the
            // media named mediaName. Otherwise both keep their default contents, and the callers
            // pass them on to SelectSession.
            SessionRefs returnValue = new SessionRefs();
            var devType = 7927;
            SdsFind mediaKey;

            backupClientService.AllocateFind(out mediaKey);

            try {
                Instance mediaSet;
                SdsId prevMedId;
                NS_MEDIAINFO mediaInfo;

                backupClientService.FindMediaFirst(mediaKey, devType, out mediaSet, out prevMedId, out mediaInfo);

                try {
                    while (true) {
                        var name = BackupClientService.GetString(mediaInfo.mediaName);

                        if (name == mediaName) {
                            SdsFind sessionKey;
                            backupClientService.AllocateFind(out sessionKey);

                            try {
                                SdsId sessionId;
                                NS_SESSIONINFO sessionInfo;

                                backupClientService.FindSessionFirst(sessionKey, mediaSet, ref prevMedId, out sessionId, out sessionInfo, 0);

                                try {
                                    while (true) {
                                        name = BackupClientService.GetString(sessionInfo.backupSetName);

                                        // The first set whose name equals sessionName is used. The
                                        // media's Instance, info and id go into mr, the session's
                                        // into the return value, and the session find is then
                                        // closed.
                                        if (name.Length > 0 && name == sessionName) {
                                            mr.Sdd = mediaSet;
                                            mr.MediaInfo = mediaInfo;
                                            mr.Id = prevMedId;
                                            returnValue.Sdd = mediaSet;
                                            returnValue.SessionInfo = sessionInfo;
                                            returnValue.Id = sessionId;

                                            backupClientService.FindSessionClose(sessionKey);
                                            break;
                                        }

                                        // A media without the wanted set has no other exit, so its
                                        // session walk ends through the exception path and the
                                        // catch below.
                                        backupClientService.FindSessionNext(sessionKey, out sessionId, out sessionInfo, 0);
                                    }
                                } catch {
                                    backupClientService.FindSessionClose(sessionKey);
                                }
                            } catch {
                                backupClientService.ReleaseFind(sessionKey);
                            }

                            backupClientService.FindMediaClose(mediaKey);

                            break;
                        }

                        backupClientService.FindMediaNext(mediaKey, out mediaSet, out prevMedId, out mediaInfo);
                    }
                } catch {
                    backupClientService.FindMediaClose(mediaKey);
                }
            } catch {
                backupClientService.ReleaseFind(mediaKey);
            }

            return returnValue;
        }

        private bool BuildRestoreScript(MediaRefs mref, SessionRefs sref, RestorePolicy restorePolicy, ref string scriptSpec) {
            bool returnValue = true;

            try {
                // The settings object collects every restore option and writes them out as a
                // script file through Settings_SaveScript at the end.
                BSettings settings = new BSettingsClass();

                // Secrets are decrypted in place on the caller's policy before they are copied
                // into the script settings.
                restorePolicy.Settings = DecryptPolicySettings(restorePolicy.Settings);

                // Media
                SdsId mediaId = mref.Id;
                // Session
                SdsId sessionId = sref.Id;
                NS_MEDIAINFO mediaInfo = mref.MediaInfo;
                NS_SESSIONINFO sessionInfo = sref.SessionInfo;

                settings.Settings_SecretKey = restorePolicy.Settings.SecretKey;
                settings.Settings_MediaId = mediaId;
                settings.Settings_MediaName = BackupClientService.GetString(mediaInfo.mediaName);
                settings.Settings_MediaLogicalId = mediaInfo.volID;
                settings.Settings_SessionId = sessionId;
                settings.Settings_SessionName = BackupClientService.GetString(sessionInfo.backupSetName);
                settings.Settings_SessionLogicalId = sessionInfo.setID;
                settings.Settings_JobType = JobType.JOB_RESTORE;
                settings.Settings_DeviceDomain = restorePolicy.Settings.NetworkCredentialsDomain;
                settings.Settings_DeviceUsername = restorePolicy.Settings.NetworkCredentialsUser;
                settings.Settings_DevicePassword = restorePolicy.Settings.NetworkCredentialsPassword;

                // Device fields are copied only when the media reports a valid device. Otherwise
                // they are blanked, and DeviceId becomes a new empty SdsId.
                if (mediaInfo.bIsDeviceValid != 0) {
                    settings.Settings_DeviceClassId = BackupClientService.GetString(mediaInfo.deviceClassId);
                    settings.Settings_DeviceName = BackupClientService.GetString(mediaInfo.deviceName);
                    settings.Settings_DeviceUnit = BackupClientService.GetString(mediaInfo.deviceUnit);
                    settings.Settings_DeviceId = mediaInfo.deviceId;
                } else {
                    settings.Settings_DeviceClassId = string.Empty;
                    settings.Settings_DeviceName = string.Empty;
                    settings.Settings_DeviceUnit = string.Empty;
                    settings.Settings_DeviceId = new SdsId();
                }

                if (restorePolicy.Selections != null) {
                    // Selections are applied in list order. '-' deselects the path, '+' selects
                    // it, and any other type string is ignored.
                    foreach (BasePolicySelection sel in restorePolicy.Selections) {
                        if (sel.SelectionType == "-") {
                            settings.Settings_Deselect(sel.Path);
                        } else if (sel.SelectionType == "+") {
                            settings.Settings_Select(sel.Path);
                        }
                    }
                }

                settings.Settings_RestoreACL = (restorePolicy.Settings.RestoreACL) ? SecurityMode.NS_RESTORE_SECURITY : SecurityMode.NS_RESTORE_NOSECURITY;
                settings.Settings_RestoreEmptyFolder = (restorePolicy.Settings.RestoreEmptyFolders) ? EmptyFolderMode.NS_RESTORE_EMPTYFOLDER : EmptyFolderMode.NS_RESTORE_NOEMPTYFOLDER;
                // These casts map the policy's numeric values straight onto engine enums. A value
                // outside an enum still passes the cast unchanged, so both sides must use the same
                // numbering.
                settings.Settings_RestoreFileExist = (OverwriteMode)restorePolicy.Settings.RestoreFileExist;
                settings.Settings_RestoreLocation = (RestoreLocation)restorePolicy.Settings.RestoreLocation;
                settings.Settings_RestoreRedirect = restorePolicy.Settings.RestoreRedirect;
                settings.Settings_RestoreFinalize = (RestoreFinalizeDatabase)restorePolicy.Settings.RestoreFinalize;
                settings.Settings_EmailLog = (restorePolicy.Settings.EmailLog) ? 1 : 0;
               
                settings.Settings_LogNotifyOpt = (LogNotification)restorePolicy.Settings.LogNotifyOption;

                settings.Settings_PrintLog = (restorePolicy.Settings.PrintLog) ? 1 : 0;
                settings.Settings_RestoreRunBefore = restorePolicy.Settings.RunBefore;
                settings.Settings_RestoreRunAfter = restorePolicy.Settings.RunAfter;
                settings.Settings_SecretKey = restorePolicy.Settings.SecretKey;
                settings.Settings_VirusEnabled = restorePolicy.Settings.VirusEnabled ?
                    VirusMode.NS_VSCAN_ENABLED : VirusMode.NS_VSCAN_DISABLED;
                // Only IgnoreWarning maps to ignore; every other VirusAction value quarantines.
                settings.Settings_VirusAction = restorePolicy.Settings.VirusAction ==
                    VirusInfectedFileAction.IgnoreWarning ? VirusAction.NS_VACTION_IGNORE : VirusAction.NS_VACTION_QUARANTINE;
                settings.Settings_RunAsLoggedIn = restorePolicy.Settings.RunAsLoggedIn ? 1 : 0;
                settings.Settings_RunAsUser = restorePolicy.Settings.RunAsUser;
                settings.Settings_RunAsDomain = restorePolicy.Settings.RunAsDomain;
                settings.Settings_RunAsPassword = restorePolicy.Settings.RunAsPassword;
                settings.Settings_send_to = restorePolicy.Settings.EmailSendTo;
                settings.Settings_send_cc = restorePolicy.Settings.EmailSendCc;
                settings.Settings_SMTP_host = restorePolicy.Settings.EmailSMTPHost;
                // Comparing with true treats null as off, matching the ?? false used in
                // TestEmailSettings.
                settings.Settings_iAuth = restorePolicy.Settings.EmailSMTPAuthenticate == true ? 1 : 0;
                settings.Settings_username = restorePolicy.Settings.EmailSMTPUserName;
                settings.Settings_passwd = restorePolicy.Settings.EmailSMTPPassword;
                settings.Settings_send_name = restorePolicy.Settings.EmailSendName;
                settings.Settings_send_from = restorePolicy.Settings.EmailSendFrom;
                settings.Settings_iRetry = restorePolicy.Settings.EmailRetries ?? 1;
                settings.Settings_iTimeInt = restorePolicy.Settings.EmailTimeout ?? 5;
                settings.Settings_iPort = restorePolicy.Settings.EmailSMTPPort ?? 25;
                settings.Settings_iUseSSL = restorePolicy.Settings.EmailUseSsl == true ? 1 : 0;

                NS_FILTER ns_Filter = new NS_FILTER() {
                    // Initialize all member values as zero
                    ExcludeMaskEnable = 0,
                    IncludeMaskEnable = 0,
                    MaximumSizeEnable = 0,
                    MinimumSizeEnable = 0,
                    ExcludeAttributesEnable = 0,
                    AccessDateMaximumEnable = 0,
                    AccessDateMinimumEnable = 0,
                    ModifyDateMaximumEnable = 0,
                    ModifyDateMinimumEnable = 0,
                    CreateDateMaximumEnable = 0,
                    CreateDateMinimumEnable = 0,
                    ExcludeMask = new UInt16[3072],
                    IncludeMask = new UInt16[3072]
                };

                // A mask made only of spaces leaves its filter disabled. Otherwise the mask is
                // copied, untrimmed, into its 3072-entry buffer.
                if (restorePolicy.Settings.ExcludeMask != null && restorePolicy.Settings.ExcludeMask.Trim().Length > 0) {
                    ns_Filter.ExcludeMaskEnable = 1;
                    BackupClientService.PutString(restorePolicy.Settings.ExcludeMask, ns_Filter.ExcludeMask);
                }

                if (restorePolicy.Settings.IncludeMask != null && restorePolicy.Settings.IncludeMask.Trim().Length > 0) {
                    ns_Filter.IncludeMaskEnable = 1;
                    BackupClientService.PutString(restorePolicy.Settings.IncludeMask, ns_Filter.IncludeMask);
                }

                // "0" is a no-filter value
                if (restorePolicy.Settings.FileSizeMax > 0) {
                    ns_Filter.MaximumSizeEnable = 1;
                    ns_Filter.MaximumSize = (long)restorePolicy.Settings.FileSizeMax;
                }

                // "0" is a no-filter value
                if (restorePolicy.Settings.FileSizeMin > 0) {
                    ns_Filter.MinimumSizeEnable = 1;
                    ns_Filter.MinimumSize = (long)restorePolicy.Settings.FileSizeMin;
                }

                if(restorePolicy.Settings.ExcludeAttributes != null) {
                    UInt32 attributes = 0;

                    // The selected attributes are summed into one mask: ReadOnly 1, Hidden 2,
                    // System 4, so Hidden plus System gives 6. An empty selection leaves the
                    // attribute filter disabled.
                    if ((restorePolicy.Settings.ExcludeAttributes & ExcludeAttributes.Hidden) ==
                        ExcludeAttributes.Hidden) {
                        attributes += 0x00000002;
                    }

                    if ((restorePolicy.Settings.ExcludeAttributes & ExcludeAttributes.ReadOnly) ==
                        ExcludeAttributes.ReadOnly) {
                        attributes += 0x00000001;
                    }

                    if ((restorePolicy.Settings.ExcludeAttributes & ExcludeAttributes.System) ==
                        ExcludeAttributes.System) {
                        attributes += 0x00000004;
                    }

                    if (attributes > 0) {
                        ns_Filter.ExcludeAttributesEnable = 1;
                        ns_Filter.ExcludeAttributes = attributes;
                    }
                }

                // Each date bound is enabled on its own. A set End fills the Maximum field and a
                // set Start fills the Minimum, both converted with DateTimeToLong.
                if (restorePolicy.Settings.DateAccessedEnd != null) {
                    ns_Filter.AccessDateMaximumEnable = 1;
                    ns_Filter.AccessDateMaximum = BackupClientService.DateTimeToLong(
                        (DateTime)restorePolicy.Settings.DateAccessedEnd);
                }

                if (restorePolicy.Settings.DateAccessedStart != null) {
                    ns_Filter.AccessDateMinimumEnable = 1;
                    ns_Filter.AccessDateMinimum = BackupClientService.DateTimeToLong(
                        (DateTime)restorePolicy.Settings.DateAccessedStart);
                }

                if (restorePolicy.Settings.DateCreatedEnd != null) {
                    ns_Filter.CreateDateMaximumEnable = 1;
                    ns_Filter.CreateDateMaximum = BackupClientService.DateTimeToLong(
                        (DateTime)restorePolicy.Settings.DateCreatedEnd);
                }

                if (restorePolicy.Settings.DateCreatedStart != null) {
                    ns_Filter.CreateDateMinimumEnable = 1;
                    ns_Filter.CreateDateMinimum = BackupClientService.DateTimeToLong(
                        (DateTime)restorePolicy.Settings.DateCreatedStart);
                }

                if (restorePolicy.Settings.DateModifiedEnd != null) {
                    ns_Filter.ModifyDateMaximumEnable = 1;
                    ns_Filter.ModifyDateMaximum = BackupClientService.DateTimeToLong(
                        (DateTime)restorePolicy.Settings.DateModifiedEnd);
                }

                if (restorePolicy.Settings.DateModifiedStart != null) {
                    ns_Filter.ModifyDateMinimumEnable = 1;
                    ns_Filter.ModifyDateMinimum = BackupClientService.DateTimeToLong(
                        (DateTime)restorePolicy.Settings.DateModifiedStart);
                }

                // The filter is handed over by ref only after all its fields are set.
                settings.Settings_WriteFilter(ref ns_Filter);

                var jobsPath = Path.GetTempPath();

                // The script always uses the fixed name cmcrestore.scp under the temp path, so
                // every restore writes to the same file path.
                scriptSpec = Path.Combine(jobsPath, "cmcrestore.scp");
                settings.Settings_SaveScript(scriptSpec, SettingsType.ST_UNQUALIFIFED);
            } catch(Exception ex) {
                // Any failure, including decryption, is logged and turned into false. scriptSpec
                // may already hold the path if only the save step failed.
                logger.Error(string.Format("Error in BuildRestoreScript: {0}", ex.Message));
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Method FindMedia - Collects the media of the given device type.
        /// </summary>
        /// <param name="deviceType">Device type mask of the media to look for</param>
        /// <param name="restoreMedias">List&lt;RestoreMedia&gt; - This is the structure which will get populated
        /// by this method</param>
        private void FindMedia(int deviceType, ref List<RestoreMedia> restoreMedias) {
            var devType = deviceType;
            SdsFind mediaKey;
            backupClientService.AllocateFind(out mediaKey);

            try {
                Instance mediaSet;
                SdsId prevMedId;
                NS_MEDIAINFO mediaInfo;
                backupClientService.FindMediaFirst(mediaKey, devType, out mediaSet, out prevMedId, out mediaInfo);

                try {
                    while (true) {
                        string name = BackupClientService.GetString(mediaInfo.mediaName);

                        // Media with an empty name are skipped. Each listed media is a Volume
                        // without file counts or device location, which GetRestoreMediaList later
                        // uses to ask for its sets.
                        if (name.Length > 0) {
                            // GetMedia
                            DateTime ts = BackupClientService.LongToDateTime(mediaInfo.creationTime);

                            restoreMedias.Add(new RestoreMedia {
                                Media = name,
                                Type = RestoreMediaType.Volume,
                                CreatedOn = ts,
                                TotalFiles = null,
                                TotalBytes = null,
                                DeviceLocation = string.Empty
                            });
                        }

                        // As in FindSessions, there is no end test, so the walk ends when a find
                        // call throws, and the catch closes the media find.
                        backupClientService.FindMediaNext(mediaKey, out mediaSet, out prevMedId, out mediaInfo);
                    }
                } catch {
                    backupClientService.FindMediaClose(mediaKey);
                }
            } catch {
                backupClientService.ReleaseFind(mediaKey);
            }
        }

        private bool SelectSession(Instance instance, SdsId sessionId) {
            try {
                // Opens the store in query mode and writes the handle to the static sdsStore,
                // replacing any earlier handle. Any exception yields false.
                backupClientService.OpenStore(instance, ref sessionId, StoreOpenMode.SM_QUERY, 0, 0, out sdsStore);
            } catch{
                this.logger.Error("Failed to open the Store, cannot display files.");
                return false;
            }

            return true;
        }

        private int GetOemId() {
            try {
                int oemId;
                string type;
                string versionNumber;
                string licenseType;
                string license;
                int isVmReplicationEnabled;
                int isVmFileLevelBackupEnabled;
                int isVirtDashboardSupportedOs;

                backupClientService.GetClientDetail(out oemId, out type, out versionNumber, out licenseType, out license,
                    out isVmReplicationEnabled, out isVmFileLevelBackupEnabled, out isVirtDashboardSupportedOs);

                return (oemId);
            } catch (Exception ex) {
                logger.Error(string.Format("Error getting OemId: {0}\nDefaulting to '1' so caller can continue (Currently GetDeviceList/Ex)", ex.Message));
                // The fallback 1 differs from UdpAgentOemId, so GetDeviceList and GetDeviceListEx
                // keep the localBackup flag as reported.
                return 1;
            }
        }
        
        private string GetServiceName() {
            string value = "";
            int clientPropertyResult;
            string errorMessage;

            backupClientService.GetClientProperty(
                1,
                "ServiceName",
                out value, out clientPropertyResult, out errorMessage);

            // Only a result of 1 counts. Otherwise the error is logged and an empty string is
            // returned, which RestartBackupService turns into an exception.
            if (clientPropertyResult == 1) {
                return value;
            }

            logger.Error(string.Format("Call to GetServiceName failed: {0}", errorMessage));
            return string.Empty;
        }
    }
}
