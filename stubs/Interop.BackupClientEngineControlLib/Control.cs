// Stands in for the backup engine's COM class (BackupClientEngineControlLib.ControlClass): every call goes to the
// engine stand-in in Engine.cs; the engine's CommandMsg event reaches the sinks advised on its connection point.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace BackupClientEngineControlLib
{
    public class ControlClass : Control, IConnectionPointContainer
    {
        private const int NetworkDeviceHandle = (int)NsMediaType.NS_NETWORK_DISK;
        private const int XspDeviceHandle = (int)NsMediaType.NS_NNWEB;
        private static readonly EngineConnectionPoint connectionPoint = new EngineConnectionPoint();
        private readonly BEngineEvents_EventProvider eventProvider;

        public ControlClass()
        {
            eventProvider = new BEngineEvents_EventProvider(this);
        }

        public event BEngineEvents_CommandMsgEventHandler CommandMsg
        {
            add { ((BEngineEvents_Event)eventProvider).CommandMsg += value; }
            remove { ((BEngineEvents_Event)eventProvider).CommandMsg -= value; }
        }

        #region Control

        public void Ctl_Ping()
        {
            lock (Engine.Lock) { var data = Engine.Data; }
        }

        public void Ctl_GetDevices(int devType, out NS_DEVICES devices)
        {
            var list = new List<NS_DEVICE>();
            foreach (var drive in DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Fixed && d.IsReady))
            {
                list.Add(new NS_DEVICE
                {
                    name = Engine.ToArray(drive.Name, 256), filesys = Engine.ToArray(drive.DriveFormat, 32), classId = Engine.ToArray("disk://", 64),
                    devtype = NsMediaType.NS_FIXED_DISK, totspace = drive.TotalSize, freespace = drive.AvailableFreeSpace,
                    hSDD = new Instance { hHandle = Engine.LocalDiskHandle }
                });
            }
            lock (Engine.Lock)
            {
                foreach (var device in Engine.Data.Devices)
                {
                    var space = device.Path != null && Directory.Exists(device.Path) ? new DriveInfo(Path.GetPathRoot(Path.GetFullPath(device.Path))) : null;
                    list.Add(new NS_DEVICE
                    {
                        name = Engine.ToArray(device.Name, 256), filesys = Engine.ToArray(space != null ? space.DriveFormat : string.Empty, 32),
                        classId = Engine.ToArray(device.ClassId, 64), devtype = device.MediaType,
                        totspace = space != null ? space.TotalSize : 0, freespace = space != null ? space.AvailableFreeSpace : 0,
                        hSDD = new Instance { hHandle = (int)device.MediaType }, deviceId = new SdsId { id = device.Id }
                    });
                }
            }
            devices = new NS_DEVICES { numDevices = list.Count, device = list.ToArray() };
        }

        public void Ctl_GetLicenseInfo(out NS_LIC_INFO licInfo)
        {
            licInfo = new NS_LIC_INFO { localBackup = 0 };
        }

        public void Ctl_GetRegistrationInfo(out NS_REG_INFO regInfo)
        {
            lock (Engine.Lock) { regInfo = Engine.Data.Registration; }
        }

        /// <summary>The trial starts with the first start time written.</summary>
        public void Ctl_PutRegistrationInfo(ref NS_REG_INFO regInfo)
        {
            lock (Engine.Lock)
            {
                if (regInfo.regStartTrialTime != 0) regInfo.regHasStartedTrial = 1;
                Engine.Data.Registration = regInfo;
                Engine.Save();
            }
        }

        #endregion

        #region Jobs and log

        public void Job_Start(ref NS_JOBINFO jobInfo)
        {
            jobInfo.jobId = Engine.StartJob(Engine.GetString(jobInfo.scriptPath), jobInfo.schId).Id;
        }

        public void Job_GetInfo(ref NS_JOBINFO jobInfo)
        {
            var running = Engine.Running;
            jobInfo.scriptPath = Engine.ToArray(running != null ? running.ScriptPath : string.Empty, 4096);
            jobInfo.jobId = running != null ? running.Id : 0;
        }

        public void Job_GetStatus(ref NS_JOBSTATUS jobStatus)
        {
            var running = Engine.Running;
            if (running == null)
            {
                jobStatus = new NS_JOBSTATUS { state = JobStateCode.Inactive, device = jobStatus.device, filename = jobStatus.filename, status = jobStatus.status };
                return;
            }
            jobStatus = running.Status;
            jobStatus.jobName = Engine.ToArray(running.Name, 256);
            jobStatus.status = Engine.ToArray(running.Status.state == JobStateCode.StopPending ? "Stopping" : "Running", 140);
            jobStatus.device = running.Status.device ?? Engine.ToArray(string.Empty, 512);
            jobStatus.filename = running.Status.filename ?? Engine.ToArray(string.Empty, 4096);
        }

        public void Job_Stop(JobStopCode stopCode)
        {
            Engine.StopJob();
        }

        /// <summary>Walks the ended jobs (log.bin); the index stays put after the last one.</summary>
        public void Log_GetNext(ref int index, out NS_LOG_INFO logInfo)
        {
            lock (Engine.Lock)
            {
                var ended = Engine.Data.Jobs.Where(j => j.Ended).OrderBy(j => j.Id).ToList();
                logInfo = new NS_LOG_INFO();
                if (index < ended.Count)
                {
                    logInfo.logId = ended[index].Id;
                    index++;
                }
            }
        }

        /// <summary>
        /// Reads one log.dbx entry of a job and moves valIndex on; with a filter and job 0 it reads that entry of the
        /// newest job. After the last entry valIndex stays put.
        /// </summary>
        public void cmc_GetLogDbxEntry(ref int jobId, ref int valIndex, string filter, out string name, out string value)
        {
            name = string.Empty;
            value = string.Empty;
            lock (Engine.Lock)
            {
                var id = jobId;
                var job = id == 0 ? Engine.Data.Jobs.OrderBy(j => j.Id).LastOrDefault() : Engine.Data.Jobs.FirstOrDefault(j => j.Id == id);
                if (job == null) return;
                if (!string.IsNullOrEmpty(filter))
                {
                    var index = job.Keys.IndexOf(filter);
                    if (index < 0) return;
                    name = filter;
                    value = job.Values[index];
                    valIndex++;
                }
                else if (valIndex < job.Keys.Count)
                {
                    name = job.Keys[valIndex];
                    value = job.Values[valIndex];
                    valIndex++;
                }
            }
        }

        #endregion

        #region Schedules

        public void Sch_Add(ref NS_SCHEDULE schedule, out int id)
        {
            lock (Engine.Lock)
            {
                schedule.id = (int)Engine.NewId();
                Engine.Data.Schedules.Add(new ScheduleRecord { Schedule = schedule, NextRun = Engine.NextRun(schedule, Engine.DateTimeToLong(DateTime.Now) - 1) });
                Engine.Save();
                id = schedule.id;
            }
        }

        public void Sch_Get(int id, out NS_SCHEDULE schedule)
        {
            lock (Engine.Lock)
            {
                var record = Engine.Data.Schedules.FirstOrDefault(s => s.Schedule.id == id);
                if (record == null) throw new COMException("Schedule not found.", unchecked((int)0x80040200));
                schedule = record.Schedule;
            }
        }

        public void Sch_GetByIndex(int index, out NS_SCHEDULE schedule)
        {
            lock (Engine.Lock)
            {
                schedule = index < Engine.Data.Schedules.Count ? Engine.Data.Schedules[index].Schedule : new NS_SCHEDULE();
            }
        }

        public void Sch_Modify(ref NS_SCHEDULE schedule)
        {
            lock (Engine.Lock)
            {
                var id = schedule.id;
                var record = Engine.Data.Schedules.FirstOrDefault(s => s.Schedule.id == id);
                if (record == null) throw new COMException("Schedule not found.", unchecked((int)0x80040200));
                record.Schedule = schedule;
                record.NextRun = Engine.NextRun(schedule, Engine.DateTimeToLong(DateTime.Now) - 1);
                Engine.Save();
            }
        }

        public void Sch_Delete(int id)
        {
            lock (Engine.Lock)
            {
                Engine.Data.Schedules.RemoveAll(s => s.Schedule.id == id);
                Engine.Save();
            }
        }

        #endregion

        #region Finds: plugins, media, sessions, objects

        public void Sds_AllocateFind(out SdsFind find)
        {
            find = Engine.NewFind();
        }

        public void Sds_ReleaseFind(SdsFind find)
        {
            Engine.Close(find);
        }

        public void Sds_StringToId(string text, out SdsId id)
        {
            long value;
            id = new SdsId { id = long.TryParse(text, out value) ? value : 0 };
        }

        public void Sds_IdToString(ref SdsId id, out string text)
        {
            text = id.id.ToString();
        }

        /// <summary>The engine has no plugins installed, so there is nothing to refresh.</summary>
        public void Sds_RefreshPlugins(Dword pluginFlag)
        {
        }

        public void Sds_FindPluginFirst(SdsFind find, ref SdsId parentId, string path, out SdsId objectId, out NS_OBJECTINFO info)
        {
            Engine.Fill(find, new object[0]);
            Sds_FindPluginNext(find, out objectId, out info);
        }

        public void Sds_FindPluginNext(SdsFind find, out SdsId objectId, out NS_OBJECTINFO info)
        {
            info = Engine.Next<NS_OBJECTINFO>(find);
            objectId = new SdsId();
        }

        public void Sds_FindPluginClose(SdsFind find)
        {
            Engine.Close(find);
        }

        /// <summary>Every media the engine wrote to, whatever the device type mask.</summary>
        public void Sds_FindMediaFirst(SdsFind find, int volType, out Instance instance, out SdsId mediaId, out NS_MEDIAINFO mediaInfo)
        {
            lock (Engine.Lock) { Engine.Fill(find, Engine.Data.Media.Cast<object>().ToList()); }
            Sds_FindMediaNext(find, out instance, out mediaId, out mediaInfo);
        }

        public void Sds_FindMediaNext(SdsFind find, out Instance instance, out SdsId mediaId, out NS_MEDIAINFO mediaInfo)
        {
            var media = Engine.Next<MediaRecord>(find);
            instance = new Instance { hHandle = Engine.LocalDiskHandle };
            mediaId = new SdsId { id = media.Id };
            mediaInfo = new NS_MEDIAINFO
            {
                mediaName = Engine.ToArray(media.Name, 256), creationTime = media.CreationTime, volID = (int)media.Id, bIsDeviceValid = 1,
                deviceClassId = Engine.ToArray(media.DeviceClassId, 64), deviceName = Engine.ToArray(media.DeviceName, 256),
                deviceUnit = Engine.ToArray(media.DeviceUnit, 256), deviceId = media.DeviceId
            };
        }

        public void Sds_FindMediaClose(SdsFind find)
        {
            Engine.Close(find);
        }

        public void Sds_FindSessionFirst(SdsFind find, Instance instance, ref SdsId mediaId, out SdsId sessionId, out NS_SESSIONINFO sessionInfo, int queryForSlider)
        {
            lock (Engine.Lock)
            {
                var id = mediaId.id;
                var media = Engine.Data.Media.FirstOrDefault(m => m.Id == id);
                Engine.Fill(find, media == null ? new List<object>() : media.Sessions.Select(s => (object)new KeyValuePair<MediaRecord, SessionRecord>(media, s)).ToList());
            }
            Sds_FindSessionNext(find, out sessionId, out sessionInfo, queryForSlider);
        }

        public void Sds_FindSessionNext(SdsFind find, out SdsId sessionId, out NS_SESSIONINFO sessionInfo, int queryForSlider)
        {
            var pair = Engine.Next<KeyValuePair<MediaRecord, SessionRecord>>(find);
            var session = pair.Value;
            sessionId = new SdsId { id = session.Id };
            sessionInfo = new NS_SESSIONINFO
            {
                backupSetName = Engine.ToArray(session.Name, 256), creationTime = session.CreationTime, volID = (int)pair.Key.Id, setID = (int)session.Id,
                iTotalFiles = session.Files.Count, iTotalBytes = session.Files.Sum(f => f.Size), bEncrypted = session.Encrypted ? 1 : 0
            };
        }

        public void Sds_FindSessionClose(SdsFind find)
        {
            Engine.Close(find);
        }

        public void Sds_OpenStore(Instance instance, ref SdsId sessionId, StoreOpenMode mode, int baseTimeStore, int timeStore, out SdsStore store)
        {
            lock (Engine.Lock)
            {
                var id = sessionId.id;
                var session = Engine.Data.Media.SelectMany(m => m.Sessions).FirstOrDefault(s => s.Id == id);
                if (session == null) throw new COMException("Session not found.", unchecked((int)0x80040114));
                store = Engine.OpenStore(session);
            }
        }

        /// <summary>The folders and files of a backup set one level below a path ("" for the top).</summary>
        public void Sds_FindObjectFirst(SdsFind find, SdsStore store, ref SdsId parentId, string path, out SdsId objectId, out NS_OBJECTINFO info)
        {
            var session = Engine.Store(store);
            var prefix = Engine.Normalize(path ?? string.Empty);
            var depth = prefix.Length == 0 ? 0 : prefix.Split('/').Length;
            var children = new List<object>();
            lock (Engine.Lock)
            {
                foreach (var file in session.Files)
                {
                    var normal = Engine.Normalize(file.OriginalPath);
                    if (prefix.Length > 0 && !normal.StartsWith(prefix + "/")) continue;
                    var parts = normal.Split('/');
                    var isContainer = parts.Length > depth + 1;
                    if (children.Cast<NS_OBJECTINFO>().Any(c => Engine.GetString(c.name) == parts[depth])) continue;
                    children.Add(new NS_OBJECTINFO
                    {
                        name = Engine.ToArray(parts[depth], 256), isContainer = isContainer ? 1 : 0,
                        size = isContainer ? 0 : file.Size, modifyTime = isContainer ? 0 : file.Modified
                    });
                }
            }
            Engine.Fill(find, children);
            Sds_FindObjectNext(find, out objectId, out info);
        }

        public void Sds_FindObjectNext(SdsFind find, out SdsId objectId, out NS_OBJECTINFO info)
        {
            info = Engine.Next<NS_OBJECTINFO>(find);
            objectId = new SdsId();
        }

        public void Sds_FindObjectClose(SdsFind find)
        {
            Engine.Close(find);
        }

        #endregion

        #region Devices

        public void Sds_GetAddDeviceTypes(int devType, out NS_ADDDEVICES types)
        {
            types = new NS_ADDDEVICES
            {
                numTypes = 2,
                type = new[]
                {
                    new NS_ADDDEVICE { mediaType = NsMediaType.NS_NNWEB, hSDD = new Instance { hHandle = XspDeviceHandle } },
                    new NS_ADDDEVICE { mediaType = NsMediaType.NS_NETWORK_DISK, hSDD = new Instance { hHandle = NetworkDeviceHandle } }
                }
            };
        }

        public int Sds_GetDeviceData(Instance hSDD, ref SdsId deviceId, out NS_DEVICE_DATA data)
        {
            lock (Engine.Lock)
            {
                var id = deviceId.id;
                var device = Engine.Data.Devices.FirstOrDefault(d => d.Id == id);
                if (device == null) throw new COMException("Device not found.", unchecked((int)0x80040115));
                data = new NS_DEVICE_DATA { version = 1, data = (byte[])device.Data.Clone() };
                return 1;
            }
        }

        public void Sds_DeleteDevice(Instance hSDD, ref SdsId deviceId)
        {
            lock (Engine.Lock)
            {
                var id = deviceId.id;
                Engine.Data.Devices.RemoveAll(d => d.Id == id);
                Engine.Save();
            }
        }

        public void cmc_TestNetworkConnection(string path, string domain, string user, string password, ref int status, out string detail)
        {
            var found = !string.IsNullOrEmpty(path) && Directory.Exists(path);
            status = (int)(found ? NsDeviceResult.NS_SUCCESS : NsDeviceResult.NS_FAILURE);
            detail = found ? string.Empty : string.Format("The network path {0} was not found.", path);
        }

        /// <summary>A network share must be reachable as a folder; an xSP device's server must accept a connection.</summary>
        public void cmc_TestDevice(Instance hSDD, ref SdsId deviceId, int deviceClass, ref NS_DEVICE_DATA data, ref int status, out string detail)
        {
            if (deviceClass == (int)CMCDeviceClass.NETWORK)
            {
                cmc_TestNetworkConnection(Read<NetworkDeviceData>(data).Path, null, null, null, ref status, out detail);
                return;
            }
            var xsp = Read<XSP_DEVICEDATA>(data);
            try
            {
                using (var client = new TcpClient())
                {
                    if (!client.ConnectAsync(xsp.IPAddress, (int)xsp.ServerPort).Wait(5000)) throw new TimeoutException();
                }
                status = (int)NsDeviceResult.NS_SUCCESS;
                detail = string.Empty;
            }
            catch (Exception)
            {
                status = (int)NsDeviceResult.NS_FAILURE;
                detail = string.Format("Unable to connect to the xSP server {0}:{1}.", xsp.IPAddress, xsp.ServerPort);
            }
        }

        /// <summary>Adds (an empty id) or changes a device from its configuration packet.</summary>
        public void cmc_ConfigDevice(Instance hSDD, ref SdsId deviceId, int deviceClass, ref NS_DEVICE_DATA data, ref int status, out string detail)
        {
            lock (Engine.Lock)
            {
                var id = deviceId.id;
                var device = Engine.Data.Devices.FirstOrDefault(d => d.Id == id);
                if (device == null)
                {
                    device = new DeviceRecord { Id = Engine.NewId() };
                    Engine.Data.Devices.Add(device);
                }
                if (deviceClass == (int)CMCDeviceClass.NETWORK)
                {
                    var network = Read<NetworkDeviceData>(data);
                    device.MediaType = NsMediaType.NS_NETWORK_DISK;
                    device.Name = network.DeviceName;
                    device.ClassId = "ntwk://" + network.DeviceName;
                    device.Path = network.Path;
                }
                else
                {
                    device.MediaType = NsMediaType.NS_NNWEB;
                    device.Name = Read<XSP_DEVICEDATA>(data).DeviceName;
                    device.ClassId = "nnwb://" + device.Name;
                }
                device.Data = (byte[])data.data.Clone();
                Engine.Save();
                deviceId = new SdsId { id = device.Id };
                status = (int)NsDeviceResult.NS_SUCCESS;
                detail = string.Empty;
            }
        }

        public void cmc_ConfigTempFolderXSP(string tempFolder, out int status, out string detail)
        {
            Directory.CreateDirectory(tempFolder);
            lock (Engine.Lock)
            {
                Engine.Data.XspTempFolder = tempFolder;
                Engine.Save();
            }
            status = 1;
            detail = string.Empty;
        }

        private static T Read<T>(NS_DEVICE_DATA data)
        {
            var pinned = GCHandle.Alloc(data.data, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(pinned.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                pinned.Free();
            }
        }

        #endregion

        #region Client

        /// <summary>
        /// Only this machine's own accounts can be told apart here: the check passes for the account the engine
        /// runs as, on this machine.
        /// </summary>
        public void cmc_CheckCredentials(string domain, string user, string password, ref int passed)
        {
            var local = string.IsNullOrEmpty(domain) || domain == "." || string.Equals(domain, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
            passed = local && string.Equals(user, Environment.UserName, StringComparison.OrdinalIgnoreCase) ? 1 : 0;
        }

        /// <summary>Sends a test message through the given SMTP server.</summary>
        public void cmc_TestEmail(string senderName, string senderAddr, string sendTo, string sendCc, string smtpHost, int smtpAuth, int smtpPort,
            string smtpUser, string smtpPassword, int retries, int timeout, int useSSL, out int passed)
        {
            passed = 0;
            for (var attempt = 0; attempt < Math.Max(1, retries) && passed == 0; attempt++)
            {
                try
                {
                    using (var client = new SmtpClient(smtpHost, smtpPort) { EnableSsl = useSSL == 1, Timeout = Math.Max(1, timeout) * 1000 })
                    using (var message = new MailMessage(new MailAddress(senderAddr, senderName), new MailAddress(sendTo))
                    { Subject = "Backup client e-mail test", Body = "This is a test message from the backup client." })
                    {
                        if (!string.IsNullOrEmpty(sendCc)) message.CC.Add(sendCc);
                        if (smtpAuth == 1) client.Credentials = new NetworkCredential(smtpUser, smtpPassword);
                        client.Send(message);
                        passed = 1;
                    }
                }
                catch (Exception)
                {
                    passed = 0;
                }
            }
        }

        /// <summary>
        /// Describes this client: no virtual-machine features, and virtualization is not supported on this operating
        /// system. A client without a license key is a trial.
        /// </summary>
        public void cmc_GetClientDetail(out int oemId, out string type, out string versionNumber, out string licenseType, out string license,
            out int isEnableReplication, out int isEnableSfrb, out int isVirtualizationOsAllowed)
        {
            oemId = 1;
            type = "Backup Client";
            versionNumber = typeof(ControlClass).Assembly.GetName().Version.ToString();
            lock (Engine.Lock)
            {
                license = Engine.Data.License;
                licenseType = string.IsNullOrEmpty(license) ? "Trial" : "Licensed";
            }
            isEnableReplication = 0;
            isEnableSfrb = 0;
            isVirtualizationOsAllowed = 0;
        }

        /// <summary>Client settings: CMCDeviceControl "1" lets the management server manage devices.</summary>
        public void cmc_GetClientProperty(int propertyType, string key, out string value, out int status, out string detail)
        {
            var properties = new Dictionary<string, string> { { "CMCDeviceControl", "1" }, { "ServiceName", "BackupClientEngine" } };
            status = properties.TryGetValue(key, out value) ? 1 : 0;
            detail = status == 1 ? string.Empty : string.Format("The property {0} is not set.", key);
            value = value ?? string.Empty;
        }

        /// <summary>No license key can be validated here, so every key is refused and the client stays as it is.</summary>
        public void cmc_UpdateClientLicense(string licenseKey, out int status, out string detail)
        {
            status = 0;
            detail = "The license key is not valid.";
        }

        #endregion

        #region Scripts

        /// <summary>Index 0 gives the first script and, in index, the number of scripts; index n gives script n.</summary>
        public void cmc_GetScriptList(out string scriptName, JobType jobType, ref int index)
        {
            var names = Engine.ScriptNames(jobType);
            if (index == 0)
            {
                scriptName = names.Count > 0 ? names[0] : string.Empty;
                index = names.Count;
            }
            else
            {
                scriptName = names[index];
            }
        }

        /// <summary>Index 0 gives the number of selections; index n (from 1) gives selection n with its "+" or "-".</summary>
        public void cmc_GetSelectedPaths(string scriptPath, JobType jobType, ref int index, out string path)
        {
            var selections = Engine.LoadScript(scriptPath).Selections;
            if (index == 0)
            {
                index = selections.Count;
                path = string.Empty;
            }
            else
            {
                path = selections[index - 1];
            }
        }

        public void cmc_DeleteScript(string scriptPath, JobType jobType)
        {
            var file = Engine.ScriptFile(scriptPath);
            if (File.Exists(file)) File.Delete(file);
        }

        /// <summary>An empty value sizes the table to index entries; any other value sets entry index.</summary>
        public void cmc_PutEnvVarTable(string scriptPath, JobType jobType, ref int index, string value)
        {
            var script = Engine.LoadScript(scriptPath);
            if (string.IsNullOrEmpty(value))
            {
                script.EnvironmentVariables = Enumerable.Repeat(string.Empty, index).ToList();
            }
            else
            {
                while (script.EnvironmentVariables.Count <= index) script.EnvironmentVariables.Add(string.Empty);
                script.EnvironmentVariables[index] = value;
            }
            Engine.SaveScript(scriptPath, script);
        }

        #endregion

        #region Disaster recovery

        /// <summary>No disk of this machine can be imaged by the engine, so the disk list is empty.</summary>
        public void cmc_GetDRPaths(int asRoot, int diskNum, int itemNum, out string path, out int status, out string detail)
        {
            path = null;
            status = 1;
            detail = string.Empty;
        }

        public void cmc_GetDRImageType(string baseFile, out DrEncodingType encodingType, out DrImageType imageType, out int status, out string detail)
        {
            encodingType = DrEncodingType.DrUnencoded;
            imageType = DrImageType.DrImgUnknown;
            status = File.Exists(baseFile) ? 1 : 0;
            detail = status == 1 ? string.Empty : string.Format("The image {0} was not found.", baseFile);
        }

        public void cmc_TestDRSecretKey(string baseFile, string secretKey, out int passed, out int status, out string detail)
        {
            cmc_GetDRImageType(baseFile, out var encoding, out var image, out status, out detail);
            passed = status;
        }

        #endregion

        #region Connection point

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            // Any riid gets the one engine connection point here. A COM container answers an
            // interface it does not source with CONNECT_E_NOCONNECTION and gives no point.
            ppCP = connectionPoint;
        }

        /// <summary>The sinks advised on the engine's events; each job end is sent to all of them.</summary>
        private sealed class EngineConnectionPoint : IConnectionPoint
        {
            private readonly Dictionary<int, BEngineEvents> sinks = new Dictionary<int, BEngineEvents>();
            private int nextCookie = 1;

            public EngineConnectionPoint()
            {
                Engine.JobEnded += (jobId, logFile, message) =>
                {
                    List<BEngineEvents> current;
                    lock (sinks) { current = sinks.Values.ToList(); }
                    foreach (var sink in current)
                    {
                        sink.CommandMsg(jobId, new StringBuilder(logFile), new StringBuilder(message), new StringBuilder());
                    }
                };
            }

            public void GetConnectionInterface(out Guid pIID)
            {
                pIID = typeof(BEngineEvents).GUID;
            }

            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
            {
                // This gives a new ControlClass rather than the container the point was found on.
                // Because the point is static, that new object still hands back this same point.
                ppCPC = new ControlClass();
            }

            public void Advise(object pUnkSink, out int pdwCookie)
            {
                lock (sinks)
                {
                    pdwCookie = nextCookie++;
                    sinks[pdwCookie] = (BEngineEvents)pUnkSink;
                }
            }

            public void Unadvise(int dwCookie)
            {
                lock (sinks) { sinks.Remove(dwCookie); }
            }

            public void EnumConnections(out IEnumConnections ppEnum)
            {
                throw new NotImplementedException();
            }
        }

        #endregion
    }
}
