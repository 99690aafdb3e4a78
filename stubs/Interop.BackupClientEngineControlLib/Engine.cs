// Stands in for the backup engine service behind BackupClientEngineControlLib: it keeps devices, schedules,
// scripts, media with their backup sets and the job log under one data folder, runs a started or scheduled
// job to completion (a backup copies the selected files into a backup set on the device, a restore copies
// them back) and raises the engine's CommandMsg event when a job ends.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace BackupClientEngineControlLib
{
    [DataContract(Namespace = "")]
    internal class EngineData
    {
        [DataMember] public List<ScheduleRecord> Schedules = new List<ScheduleRecord>();
        [DataMember] public List<DeviceRecord> Devices = new List<DeviceRecord>();
        [DataMember] public List<MediaRecord> Media = new List<MediaRecord>();
        [DataMember] public List<JobRecord> Jobs = new List<JobRecord>();
        [DataMember] public NS_REG_INFO Registration;
        [DataMember] public string License = string.Empty;
        [DataMember] public string XspTempFolder = string.Empty;
        [DataMember] public long NextId = 1;
    }

    [DataContract(Namespace = "")]
    internal class ScheduleRecord
    {
        [DataMember] public NS_SCHEDULE Schedule;
        [DataMember] public long NextRun;
    }

    [DataContract(Namespace = "")]
    internal class DeviceRecord
    {
        [DataMember] public long Id;
        [DataMember] public NsMediaType MediaType;
        [DataMember] public string Name;
        [DataMember] public string ClassId;
        [DataMember] public string Path;
        [DataMember] public byte[] Data;
    }

    [DataContract(Namespace = "")]
    internal class MediaRecord
    {
        [DataMember] public long Id;
        [DataMember] public string Name;
        [DataMember] public string DeviceUnit;
        [DataMember] public string DeviceName;
        [DataMember] public string DeviceClassId;
        [DataMember] public SdsId DeviceId;
        [DataMember] public long CreationTime;
        [DataMember] public List<SessionRecord> Sessions = new List<SessionRecord>();
    }

    [DataContract(Namespace = "")]
    internal class SessionRecord
    {
        [DataMember] public long Id;
        [DataMember] public string Name;
        [DataMember] public long CreationTime;
        [DataMember] public string Folder;
        [DataMember] public bool Encrypted;
        [DataMember] public List<StoredFile> Files = new List<StoredFile>();
    }

    [DataContract(Namespace = "")]
    internal class StoredFile
    {
        [DataMember] public string OriginalPath;
        [DataMember] public string StoredPath;
        [DataMember] public long Size;
        [DataMember] public long Modified;
    }

    /// <summary>One job in the job log: its log.dbx entries, and whether it has ended (log.bin holds ended jobs).</summary>
    [DataContract(Namespace = "")]
    internal class JobRecord
    {
        [DataMember] public int Id;
        [DataMember] public List<string> Keys = new List<string>();
        [DataMember] public List<string> Values = new List<string>();
        [DataMember] public bool Ended;

        public void Set(string key, object value)
        {
            var text = Convert.ToString(value, CultureInfo.InvariantCulture);
            var index = Keys.IndexOf(key);
            if (index < 0) { Keys.Add(key); Values.Add(text); } else { Values[index] = text; }
        }
    }

    internal sealed class RunningJob
    {
        public int Id;
        public string ScriptPath;
        public string Name;
        public JobType Type;
        public NS_JOBSTATUS Status;
        public DateTime Started;
        public volatile bool StopRequested;
    }

    internal static class Engine
    {
        internal static readonly object Lock = new object();
        private static EngineData data;
        private static RunningJob running;
        private static Timer scheduler;
        private static readonly Dictionary<int, Queue<object>> finds = new Dictionary<int, Queue<object>>();
        private static readonly Dictionary<int, SessionRecord> stores = new Dictionary<int, SessionRecord>();
        private static int nextHandle = 1;

        internal const int LocalDiskHandle = 3;

        internal static string DataDirectory
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("BACKUP_ENGINE_DATA")
                             ?? ConfigurationManager.AppSettings["BackupEngineDataFolder"]
                             ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BackupClientEngine");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        internal static string LogDirectory
        {
            get { var folder = Path.Combine(DataDirectory, "Logs"); Directory.CreateDirectory(folder); return folder; }
        }

        internal static event Action<int, string, string> JobEnded;

        internal static EngineData Data
        {
            get
            {
                if (data == null)
                {
                    var file = Path.Combine(DataDirectory, "engine.xml");
                    data = File.Exists(file) ? Read<EngineData>(file) : new EngineData();
                    scheduler = new Timer(_ => RunDueSchedules(), null, 1000, 1000);
                }
                return data;
            }
        }

        internal static void Save()
        {
            Write(Path.Combine(DataDirectory, "engine.xml"), data);
        }

        internal static long NewId()
        {
            return Data.NextId++;
        }

        internal static int NewHandle()
        {
            return nextHandle++;
        }

        #region Scripts

        /// <summary>
        /// "\cmc\name.nbk" and other paths that are not absolute on this machine are kept in the engine's script
        /// folder; a "[sync]" prefix is dropped.
        /// </summary>
        internal static string ScriptFile(string scriptPath)
        {
            var path = scriptPath.StartsWith("[sync]") ? scriptPath.Substring(6) : scriptPath;
            var unix = path.Replace('\\', '/');
            if (Path.IsPathRooted(path) && !unix.StartsWith("/cmc/") && Directory.Exists(Path.GetDirectoryName(path)))
            {
                return path;
            }
            return Path.Combine(DataDirectory, "Scripts", unix.TrimStart('/'));
        }

        internal static void SaveScript(string scriptPath, BSettingsClass settings)
        {
            var file = ScriptFile(scriptPath);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            Write(file, settings);
        }

        internal static BSettingsClass LoadScript(string scriptPath)
        {
            var file = ScriptFile(scriptPath);
            if (!File.Exists(file))
            {
                throw new COMException("Script not found: " + scriptPath, unchecked((int)0x80070002));
            }
            return Read<BSettingsClass>(file);
        }

        internal static List<string> ScriptNames(JobType jobType)
        {
            var folder = Path.Combine(DataDirectory, "Scripts", "cmc");
            if (!Directory.Exists(folder)) return new List<string>();
            return Directory.GetFiles(folder).OrderBy(f => f)
                .Where(f => Read<BSettingsClass>(f).Settings_JobType == jobType)
                .Select(Path.GetFileName).ToList();
        }

        #endregion

        #region Jobs

        internal static JobRecord StartJob(string scriptPath, int scheduleId)
        {
            lock (Lock)
            {
                if (running != null)
                {
                    throw new COMException("A job is in progress.", unchecked((int)0x80040300));
                }

                var script = LoadScript(scriptPath);
                var id = (int)Math.Max(DateTimeToLong(DateTime.Now), Data.Jobs.Count == 0 ? 0 : Data.Jobs.Max(j => j.Id) + 1);
                var name = Path.GetFileNameWithoutExtension(scriptPath.Replace('\\', '/'));
                var job = new JobRecord { Id = id };
                job.Set("starttime", id);
                job.Set("starttimehex", id.ToString("x"));
                job.Set("jobtype", (int)(script.Settings_JobType == JobType.JOB_RESTORE ? BackupEngineJobType.Restore : BackupEngineJobType.Backup));
                job.Set("jobtypetext", script.Settings_JobType == JobType.JOB_RESTORE ? "Restore" : "Backup");
                job.Set("logpath", LogDirectory);
                job.Set("scriptsource", name);
                Data.Jobs.Add(job);
                Save();

                running = new RunningJob
                {
                    Id = id, ScriptPath = scriptPath, Name = name, Type = script.Settings_JobType, Started = DateTime.Now,
                    Status = new NS_JOBSTATUS { state = JobStateCode.Running, JobType = script.Settings_JobType }
                };
                var current = running;
                new Thread(() => RunJob(current, script, job)) { IsBackground = true }.Start();
                return job;
            }
        }

        internal static RunningJob Running
        {
            get { lock (Lock) { return running; } }
        }

        internal static void StopJob()
        {
            lock (Lock)
            {
                if (running == null)
                {
                    throw new COMException("No job is running.", unchecked((int)0x80040301));
                }
                running.StopRequested = true;
                running.Status.state = JobStateCode.StopPending;
            }
        }

        private static void RunJob(RunningJob job, BSettingsClass script, JobRecord record)
        {
            var log = new List<string[]>();
            var files = new List<string[]>();
            var errors = 0;
            try
            {
                if (script.Settings_JobType == JobType.JOB_RESTORE)
                {
                    Restore(job, script, log, files, ref errors);
                }
                else
                {
                    Backup(job, script, log, files, ref errors);
                }
            }
            catch (Exception ex)
            {
                errors++;
                log.Add(new[] { "error", ex.Message });
            }

            if (job.StopRequested)
            {
                errors++;
                log.Add(new[] { "error", "The job was stopped by the user." });
            }

            var end = Math.Max(DateTimeToLong(DateTime.Now), job.Id);
            WriteLogs(job, record, end, log, files, errors);
            lock (Lock)
            {
                record.Set("endtime", end);
                record.Set("errors", errors);
                record.Set("warnings", log.Count(l => l[0] == "warning"));
                record.Ended = true;
                Save();
                running = null;
            }
            JobEnded?.Invoke(job.Id, Path.Combine(LogDirectory, record.Id.ToString("x") + ".txt"),
                string.Format("{0} job {1} ended with {2} error(s).", record.Values[record.Keys.IndexOf("jobtypetext")], job.Name, errors));
        }

        private static void Backup(RunningJob job, BSettingsClass script, List<string[]> log, List<string[]> files, ref int errors)
        {
            var target = DeviceFolder(script);
            var selected = SelectedFiles(script, log);
            job.Status.files_selected = selected.Count;
            job.Status.bytes_selected = selected.Sum(f => f.Length);
            job.Status.device = ToArray(target, 256);

            MediaRecord media;
            SessionRecord session;
            lock (Lock)
            {
                var mediaName = string.IsNullOrEmpty(script.Settings_MediaName) ? job.Name : script.Settings_MediaName;
                media = Data.Media.FirstOrDefault(m => m.Name == mediaName && m.DeviceUnit == target);
                if (media == null)
                {
                    media = new MediaRecord
                    {
                        Id = NewId(), Name = mediaName, DeviceUnit = target, DeviceName = script.Settings_DeviceName ?? target,
                        DeviceClassId = script.Settings_DeviceClassId ?? "disk://", DeviceId = script.Settings_DeviceId, CreationTime = job.Id
                    };
                    Data.Media.Add(media);
                }
                session = new SessionRecord
                {
                    Id = NewId(), Name = string.IsNullOrEmpty(script.Settings_SessionName) ? job.Name : script.Settings_SessionName,
                    CreationTime = job.Id, Encrypted = !string.IsNullOrEmpty(script.Settings_SecretKey)
                };
                session.Folder = Path.Combine(target, media.Name, session.Id.ToString(CultureInfo.InvariantCulture));
            }

            foreach (var file in selected)
            {
                if (job.StopRequested) break;
                job.Status.filename = ToArray(file.FullName, 2048);
                job.Status.filesize = file.Length;
                try
                {
                    var stored = Path.Combine(session.Folder, StoredName(file.FullName));
                    Directory.CreateDirectory(Path.GetDirectoryName(stored));
                    File.Copy(file.FullName, stored, true);
                    session.Files.Add(new StoredFile { OriginalPath = file.FullName, StoredPath = stored, Size = file.Length, Modified = DateTimeToLong(file.LastWriteTime) });
                    files.Add(new[] { file.FullName, file.Length.ToString(CultureInfo.InvariantCulture), DateTimeToLong(file.LastWriteTime).ToString(CultureInfo.InvariantCulture) });
                    job.Status.files_processed++;
                    job.Status.bytes_processed += file.Length;
                }
                catch (Exception ex)
                {
                    errors++;
                    job.Status.filesSkipped++;
                    log.Add(new[] { "error", file.FullName + ": " + ex.Message });
                }
                job.Progress();
            }

            lock (Lock)
            {
                media.Sessions.Add(session);
                Save();
            }
            log.Add(new[] { "info", string.Format("Backed up {0} file(s) to {1}.", job.Status.files_processed, session.Folder) });
        }

        private static void Restore(RunningJob job, BSettingsClass script, List<string[]> log, List<string[]> files, ref int errors)
        {
            SessionRecord session;
            lock (Lock)
            {
                session = Data.Media.Where(m => m.Name == script.Settings_MediaName).SelectMany(m => m.Sessions)
                    .FirstOrDefault(s => s.Id == script.Settings_SessionId.id || s.Name == script.Settings_SessionName);
            }
            if (session == null)
            {
                throw new InvalidOperationException("The backup set to restore from was not found.");
            }

            var chosen = session.Files.Where(f => IsSelected(script.Selections, f.OriginalPath)).ToList();
            job.Status.files_selected = chosen.Count;
            job.Status.bytes_selected = chosen.Sum(f => f.Size);
            foreach (var file in chosen)
            {
                if (job.StopRequested) break;
                var destination = script.Settings_RestoreLocation == RestoreLocation.RestoreToRedirectPath
                    ? Path.Combine(script.Settings_RestoreRedirect, StoredName(file.OriginalPath))
                    : file.OriginalPath;
                job.Status.filename = ToArray(destination, 2048);
                job.Status.filesize = file.Size;
                var exists = File.Exists(destination);
                if (exists && (script.Settings_RestoreFileExist == OverwriteMode.NoOverwrite ||
                               script.Settings_RestoreFileExist == OverwriteMode.OverwriteOlderTarget &&
                               DateTimeToLong(File.GetLastWriteTime(destination)) >= file.Modified))
                {
                    job.Status.filesSkipped++;
                    log.Add(new[] { "warning", destination + ": the file exists and was not overwritten." });
                    continue;
                }
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(destination));
                    File.Copy(file.StoredPath, destination, true);
                    files.Add(new[] { destination, file.Size.ToString(CultureInfo.InvariantCulture), file.Modified.ToString(CultureInfo.InvariantCulture) });
                    job.Status.files_processed++;
                    job.Status.bytes_processed += file.Size;
                }
                catch (Exception ex)
                {
                    errors++;
                    log.Add(new[] { "error", destination + ": " + ex.Message });
                }
                job.Progress();
            }
            log.Add(new[] { "info", string.Format("Restored {0} file(s) from {1}.", job.Status.files_processed, session.Name) });
        }

        private static void Progress(this RunningJob job)
        {
            var elapsed = (long)(DateTime.Now - job.Started).TotalSeconds;
            job.Status.elapsedTime = elapsed;
            job.Status.transferRate = elapsed > 0 ? job.Status.bytes_processed / elapsed : job.Status.bytes_processed;
            var left = job.Status.bytes_selected - job.Status.bytes_processed;
            job.Status.estimatedRemaining = job.Status.transferRate > 0 ? left / job.Status.transferRate : 0;
            job.Status.estimatedCompletion = DateTimeToLong(DateTime.Now) + job.Status.estimatedRemaining;
        }

        /// <summary>
        /// The device folder the script writes to: a configured device's path when the script names one, else the
        /// script's device unit.
        /// </summary>
        private static string DeviceFolder(BSettingsClass script)
        {
            var device = Data.Devices.FirstOrDefault(d => d.Name == script.Settings_DeviceName && !string.IsNullOrEmpty(d.Path));
            var folder = device != null ? device.Path : script.Settings_DeviceUnit;
            if (string.IsNullOrEmpty(folder))
            {
                throw new InvalidOperationException("The script names no device to back up to.");
            }
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static List<FileInfo> SelectedFiles(BSettingsClass script, List<string[]> log)
        {
            var result = new List<FileInfo>();
            foreach (var selection in script.Selections.Where(s => s.StartsWith("+")))
            {
                var path = ExpandEnvironment(script, selection.Substring(1));
                if (File.Exists(path))
                {
                    result.Add(new FileInfo(path));
                }
                else if (Directory.Exists(path))
                {
                    result.AddRange(new DirectoryInfo(path).EnumerateFiles("*", SearchOption.AllDirectories));
                }
                else
                {
                    log.Add(new[] { "warning", path + ": not found." });
                }
            }
            var filter = script.Filter;
            return result.Where(f => IsSelected(script.Selections, f.FullName))
                .Where(f => filter.MinimumSizeEnable == 0 || f.Length >= filter.MinimumSize)
                .Where(f => filter.MaximumSizeEnable == 0 || f.Length <= filter.MaximumSize)
                .Where(f => filter.IncludeMaskEnable == 0 || Matches(GetString(filter.IncludeMask), f.Name))
                .Where(f => filter.ExcludeMaskEnable == 0 || !Matches(GetString(filter.ExcludeMask), f.Name))
                .GroupBy(f => f.FullName).Select(g => g.First()).ToList();
        }

        /// <summary>A path is selected when the longest selection that covers it is a "+" one.</summary>
        private static bool IsSelected(List<string> selections, string path)
        {
            var normal = Normalize(path);
            var covering = selections
                .Where(s => normal == Normalize(s.Substring(1)) || normal.StartsWith(Normalize(s.Substring(1)) + "/"))
                .OrderByDescending(s => s.Length).FirstOrDefault();
            return covering != null && covering[0] == '+';
        }

        private static bool Matches(string masks, string name)
        {
            return masks.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Any(mask =>
                System.Text.RegularExpressions.Regex.IsMatch(name,
                    "^" + System.Text.RegularExpressions.Regex.Escape(mask.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".") + "$",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase));
        }

        private static string ExpandEnvironment(BSettingsClass script, string path)
        {
            for (var i = 0; i < script.EnvironmentVariables.Count; i++)
            {
                path = path.Replace("$Env Variable.item." + i + "$", script.EnvironmentVariables[i]);
            }
            return Environment.ExpandEnvironmentVariables(path);
        }

        /// <summary>"C:\data\a.txt" and "/home/a.txt" compare as "C:/data/a.txt" and "home/a.txt".</summary>
        internal static string Normalize(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        private static string StoredName(string originalPath)
        {
            return Normalize(originalPath).Replace(":", string.Empty);
        }

        /// <summary>
        /// Writes the job's XML log as the engine does: summary.xml (job, times, counts and events), files.xml (one
        /// entry per file) and a plain-text log.
        /// </summary>
        private static void WriteLogs(RunningJob job, JobRecord record, long end, List<string[]> log, List<string[]> files, int errors)
        {
            var baseName = Path.Combine(LogDirectory, record.Id.ToString("x"));
            var type = record.Values[record.Keys.IndexOf("jobtypetext")];
            new XElement("summary",
                new XAttribute("language", "enu"), new XAttribute("type", type), new XAttribute("name", job.Name),
                new XElement("startTime", job.Id),
                new XElement("endTime", end),
                new XElement("elapsedTime", end - job.Id),
                new XElement("filesSelected", job.Status.files_selected),
                new XElement("bytesSelected", job.Status.bytes_selected),
                new XElement("filesCompleted", job.Status.files_processed),
                new XElement("bytesCompleted", job.Status.bytes_processed),
                log.Select(l => new XElement(l[0], new XAttribute("timestamp", end), l[1]))).Save(baseName + ".summary.xml");
            new XElement("files", files.Select((f, i) => new XElement("file",
                new XAttribute("seqNo", i + 1), new XAttribute("path", f[0]), new XAttribute("timestamp", end), new XAttribute("modifiedDate", f[2]),
                type == "Restore" ? "Restored" : "Backed up", new XElement("size", f[1])))).Save(baseName + ".files.xml");
            var text = new StringBuilder();
            text.AppendLine(string.Format("{0} job {1}: {2} of {3} file(s), {4} error(s).", type, job.Name, job.Status.files_processed, job.Status.files_selected, errors));
            foreach (var line in log) text.AppendLine(line[0] + ": " + line[1]);
            File.WriteAllText(baseName + ".txt", text.ToString());
        }

        #endregion

        #region Schedules

        private static void RunDueSchedules()
        {
            List<ScheduleRecord> due;
            lock (Lock)
            {
                var now = DateTimeToLong(DateTime.Now);
                due = running == null ? data.Schedules.Where(s => s.NextRun > 0 && s.NextRun <= now).ToList() : new List<ScheduleRecord>();
            }
            foreach (var record in due)
            {
                try
                {
                    StartJob(GetString(record.Schedule.scriptPath), record.Schedule.id);
                }
                catch (Exception)
                {
                    // A script that cannot run is skipped like a run that ended in error.
                }
                lock (Lock)
                {
                    if (record.Schedule.schMode == SchedMode.SM_RUN_ONCE)
                    {
                        data.Schedules.Remove(record);
                    }
                    else
                    {
                        record.NextRun = NextRun(record.Schedule, DateTimeToLong(DateTime.Now));
                    }
                    Save();
                }
                break;
            }
        }

        /// <summary>
        /// The next start of a schedule after a given time: run-once and unscheduled modes run only at their start
        /// time; the others repeat by their interval (schMode numbers as the management server's ScheduleType).
        /// </summary>
        internal static long NextRun(NS_SCHEDULE schedule, long after)
        {
            if (schedule.schMode == SchedMode.SM_NONE) return 0;
            if (schedule.startTime > after) return schedule.startTime;
            long step;
            switch ((int)schedule.schMode)
            {
                case 2: step = Math.Max(1, schedule.intervalMinutes) * 60L; break;
                case 3: step = Math.Max(1, schedule.intervalHours) * 3600L; break;
                case 4: step = Math.Max(1, schedule.intervalDays) * 86400L; break;
                case 5: step = Math.Max(1, schedule.intervalWeeks) * 7 * 86400L; break;
                case 6: step = Math.Max(1, schedule.intervalMonths) * 30 * 86400L; break;
                default: return 0;
            }
            return schedule.startTime + ((after - schedule.startTime) / step + 1) * step;
        }

        #endregion

        #region Finds and stores

        internal static SdsFind NewFind()
        {
            lock (Lock)
            {
                var handle = NewHandle();
                finds[handle] = new Queue<object>();
                return new SdsFind { hFind = handle };
            }
        }

        internal static void Fill(SdsFind find, IEnumerable<object> items)
        {
            lock (Lock)
            {
                finds[find.hFind] = new Queue<object>(items);
            }
        }

        /// <summary>The next item of a find; the end of a find is reported the engine's way, by an error.</summary>
        internal static T Next<T>(SdsFind find)
        {
            lock (Lock)
            {
                Queue<object> queue;
                if (!finds.TryGetValue(find.hFind, out queue) || queue.Count == 0)
                {
                    throw new COMException("No more items.", unchecked((int)0x80040112));
                }
                return (T)queue.Dequeue();
            }
        }

        internal static void Close(SdsFind find)
        {
            lock (Lock)
            {
                finds.Remove(find.hFind);
            }
        }

        internal static SdsStore OpenStore(SessionRecord session)
        {
            lock (Lock)
            {
                var handle = NewHandle();
                stores[handle] = session;
                return new SdsStore { hStore = handle };
            }
        }

        internal static SessionRecord Store(SdsStore store)
        {
            lock (Lock)
            {
                SessionRecord session;
                if (!stores.TryGetValue(store.hStore, out session))
                {
                    throw new COMException("The store is not open.", unchecked((int)0x80040113));
                }
                return session;
            }
        }

        #endregion

        #region Helpers

        internal static long DateTimeToLong(DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        internal static ushort[] ToArray(string text, int length)
        {
            var array = new ushort[Math.Max(length, text.Length + 1)];
            for (var i = 0; i < text.Length; i++) array[i] = text[i];
            return array;
        }

        internal static string GetString(ushort[] array)
        {
            if (array == null) return string.Empty;
            var builder = new StringBuilder();
            foreach (var c in array)
            {
                if (c == 0) break;
                builder.Append((char)c);
            }
            return builder.ToString();
        }

        private static T Read<T>(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
        }

        private static void Write<T>(string file, T value)
        {
            using (var stream = File.Create(file))
            {
                new DataContractSerializer(typeof(T)).WriteObject(stream, value);
            }
        }

        #endregion
    }
}
