/*
 * Wraps the native backup client engine for callers that work with plain .NET values. Almost every
 * instance method asks the injected factory for a fresh engine control and forwards its arguments
 * to one engine call, so no engine object or result is held between calls. The few multi-step
 * methods, WriteCustomSelections, PutEnvVarTable, DeviceDataToNsData and GetJobStatus, prepare
 * data before or around those calls. Static helpers convert between zero-terminated ushort buffers
 * and strings, and between local times and counts of seconds since 1970. They also turn %NAME%
 * tokens in selection paths into numbered references that match entries of a shared variable list;
 * WriteCustomSelections fills that list and PutEnvVarTable then sends it to the engine.
 */
using BackupClientEngineControlLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace ALVONO
{
    /// <summary>
    /// Defines a wrapper around the native Backup Client objects.
    ///
    /// Note: This class is DEPRECATED and NOT to be used for new development.
    /// </summary>
    public class BackupClientService : IBackupClientService
    {
        /// <summary>
        /// May be null; the private Log helpers check it before every write, so a missing logger
        /// silently drops messages.
        /// </summary>
        private readonly ILogger logger;
        /// <summary>
        /// Each engine method calls Create on this factory for a new control and makes its call on
        /// that control only, so any state that spans several calls has to travel in the values the
        /// caller passes back in.
        /// </summary>
        private readonly IControlFactory engineFactory;

        /// <summary>
        /// Neither argument is checked here; a null factory shows up only when an engine method is
        /// first called.
        /// </summary>
        public BackupClientService(ILogger logger, IControlFactory engineFactory)
        {
            this.logger = logger;
            this.engineFactory = engineFactory;
        }

        /// <summary>
        /// Reads UTF-16 code units up to the first zero element and returns them as a string. A
        /// null array gives null and a leading zero gives an empty string. The array must contain a
        /// zero, because the loop has no other bound and indexing past the end throws
        /// IndexOutOfRangeException. Example: {72, 105, 0, 88} gives "Hi".
        /// </summary>
        public static string GetString(ushort[] array)
        {
            var arrayValue = System.String.Empty;
            if (array == null)
                return null;
            var arrayIndex = 0;
            while (true)
            {
                if (array[arrayIndex] == 0)
                    break;
                arrayValue = arrayValue + ((char)array[arrayIndex]).ToString();
                ++arrayIndex;
            }

            return arrayValue;
        }

        /// <summary>
        /// Writes the string's characters followed by a zero, the layout GetString reads back, so
        /// the array needs at least Length + 1 elements. For "Hi", indexes 0 to 2 receive 72, 105
        /// and 0, and the rest of the array is left as it was.
        /// </summary>
        public static void PutString(string @string, ushort[] array)
        {
            int i = 0;
            for (i = 0; i < @string.Length; i++)
                array[i] = (ushort)@string[i];
            array[i] = 0;
        }

        /// <summary>
        /// Takes seconds since 1970 UTC and shows them as local time. In these custom formats '/'
        /// and ':' become the current culture's separators and tt becomes its AM/PM designator, so
        /// 0 seconds on a UTC+0 machine under en-US gives "01/01/1970 12:00:00 AM".
        /// </summary>
        public static string TicksToDateTimeString(long ticks)
        {
            var localDateTime = LongToDateTime(ticks);
            return localDateTime.ToString("MM/dd/yyyy h:mm:ss tt");
        }

        /// <summary>
        /// Same conversion as TicksToDateTimeString, keeping only the date part.
        /// </summary>
        public static string TicksToDateString(long ticks)
        {
            var localDateTime = LongToDateTime(ticks);
            return localDateTime.ToString("MM/dd/yyyy");
        }

        public static string TicksToTimeString(long ticks)
        {
            var localDateTime = LongToDateTime(ticks);
            return localDateTime.ToString("h:mm:ss tt");
        }

        public static string ConvertRunAsUser(string userName, string domainName)
        {
            var convertedUserName = domainName.Trim();
            if (convertedUserName.Length > 0)
                convertedUserName += "\\";
            convertedUserName += userName.Trim();
            return convertedUserName;
        }

        /// <summary>
        /// Inverse of LongToDateTime: it treats dateTime as local wall-clock time, subtracts the
        /// UTC offset in force at that time and counts seconds from 1970-01-01 UTC. Example: 02:00
        /// on 1 January 1970 at UTC+2 gives 2h - 0 - 2h = 0.
        /// </summary>
        public static long DateTimeToLong(DateTime dateTime)
        {
            var curTimezoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(dateTime);

            // DateTime.Parse converts the GMT-marked text to local time, and ToUniversalTime turns
            // it back into midnight UTC. The subtraction below ignores Kind, so only the
            // wall-clock values count.
            DateTime origin = DateTime.Parse("Thu, 1 January 1970 GMT").ToUniversalTime();
            TimeSpan diff = dateTime - origin - curTimezoneOffset;
            // Math.Abs turns times before 1970 into positive counts. Convert.ToUInt32 rounds
            // fractional seconds and throws OverflowException for counts beyond the uint range.
            return Convert.ToUInt32(Math.Abs(diff.TotalSeconds));
        }

        /// <summary>
        /// Moves a local time by the difference between today's UTC offset and the offset on that date, so a time
        /// on the other side of a daylight saving change keeps its wall-clock hour for an engine that converts with
        /// today's offset.
        /// </summary>
        public static DateTime AdjustForDST(DateTime dateTime)
        {
            // Example: if today's offset is UTC+1 and the date's offset is UTC+2, the result is
            // one hour earlier than dateTime.
            return dateTime + (TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now) - TimeZone.CurrentTimeZone.GetUtcOffset(dateTime));
        }

        /// <summary>
        /// Adds the seconds to a 1970-01-01 value of unspecified Kind; ToLocalTime treats that
        /// value as UTC, so 0 at UTC+2 gives 02:00 on 1 January 1970 local time.
        /// </summary>
        public static DateTime LongToDateTime(long ticks)
        {
            DateTime unix = new DateTime(1970, 1, 1);
            DateTime dateTime = unix.AddSeconds(ticks);
            dateTime = dateTime.ToLocalTime();
            return dateTime;
        }

        /// <summary>
        /// Finds the first pair of '%' signs and returns the token including both signs. A lone
        /// '%', or none, leaves environmentVariable unchanged and returns false. Example: in
        /// C:\%APPDATA%\x the first '%' is at 3 and the second is at 7 in the remainder, so the end
        /// is 7 + 3 + 2 = 12 and the token is the 9 characters %APPDATA%.
        /// </summary>
        public static bool DetectEnvVar(string strSrc, ref string environmentVariable)
        {
            bool isEnvVarPresent = false;

            int indexOfEnvVarStart = strSrc.IndexOf("%", StringComparison.Ordinal);

            if (indexOfEnvVarStart != -1)
            {
                // Searching the remainder after the first '%' gives an index relative to start +
                // 1; adding start + 2 later converts it to the absolute position just past the
                // closing '%'.
                int indexOfEnvVarEnd = strSrc.Substring(indexOfEnvVarStart + 1).IndexOf("%", StringComparison.Ordinal);

                if (indexOfEnvVarEnd != -1)
                {
                    indexOfEnvVarEnd = indexOfEnvVarEnd + indexOfEnvVarStart + 2;
                    isEnvVarPresent = true;
                    environmentVariable = strSrc.Substring(indexOfEnvVarStart, (indexOfEnvVarEnd - indexOfEnvVarStart));
                }
            }

            return isEnvVarPresent;
        }

        /// <summary>
        /// Returns the position of environmentVariable in the list, appending it when absent. After
        /// a full scan the loop index equals the old Count, which is exactly the position of the
        /// newly added item. The list therefore never holds duplicates, and a token always maps to
        /// the same index. Matching is ordinal and case-sensitive, so %Temp% and %TEMP% get
        /// separate entries.
        /// </summary>
        public static int AddVarTableEntry(ref List<string> environmentVariables, string environmentVariable)
        {
            int index;
            bool isMatchFound = false;

            for (index = 0; index < environmentVariables.Count; ++index)
            {
                if (environmentVariables[index] == environmentVariable)
                {
                    isMatchFound = true;
                    break;
                }
            }

            if (!isMatchFound)
            {
                environmentVariables.Add(environmentVariable);
            }

            return index;
        }

        public static void EnvVarToRef(ref string path, string environmentVariable, int index)
        {
            // Every occurrence of the token in the path is replaced; for example, index 2 gives
            // $Env Variable.item.2$.
            var reference = "$Env Variable.item" + "." + index + "$";
            var modifiedString = path.Replace(environmentVariable, reference);
            path = modifiedString;
        }

        /// <summary>
        /// Marshals devStruct to its unmanaged byte layout, zero-pads it to 4096 bytes and copies
        /// those bytes into devData.data, which must hold at least 4096 elements. A struct whose
        /// layout exceeds 4096 bytes makes ReDim throw; like any failure here, that exception is
        /// logged and rethrown.
        /// </summary>
        public void DeviceDataToNsData(object devStruct, NS_DEVICE_DATA devData)
        {
            try
            {
                var destinationDeviceDataBytes = new byte[4096];
                var resizedDeviceDataBytes = ReDim(StructureToByteArray(devStruct), 4096);

                Buffer.BlockCopy(resizedDeviceDataBytes, 0, destinationDeviceDataBytes, 0, 4096);

                for (var index = 0; index < 4096; ++index)
                {
                    devData.data[index] = destinationDeviceDataBytes[index];
                }
            }
            catch (Exception ex)
            {
                var message = $"Error transferring device data to nsdata map: {ex}";
                LogError(message);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Applies each selection path to settings by its first character: '+' selects, '-'
        /// deselects and '*' sets the device unit to the rest of the path, while any other first
        /// character is ignored. Before that step, angle brackets become '%', so +&lt;TEMP&gt;\a
        /// becomes +%TEMP%\a. The first %NAME% token is then added to environmentVariables and
        /// replaced by its numbered reference, giving +$Env Variable.item.0$\a for an empty list.
        /// Only that first distinct token per path is converted.
        /// </summary>
        public void WriteCustomSelections(List<string> selectedPaths, ref List<string> environmentVariables, ref BSettings settings)
        {
            foreach (string path in selectedPaths)
            {
                var environmentVariable = string.Empty;
                var ProcessedPath = path;
                ProcessedPath = ProcessedPath.Replace("<", "%");
                ProcessedPath = ProcessedPath.Replace(">", "%");

                if (DetectEnvVar(ProcessedPath, ref environmentVariable))
                {
                    var index = AddVarTableEntry(ref environmentVariables, environmentVariable);
                    EnvVarToRef(ref ProcessedPath, environmentVariable, index);
                }

                if (ProcessedPath.StartsWith("+"))
                {
                    settings.Settings_Select(ProcessedPath.Substring(1));
                }
                else if (ProcessedPath.StartsWith("-"))
                {
                    settings.Settings_Deselect(ProcessedPath.Substring(1));
                }
                else if (ProcessedPath.StartsWith("*"))
                {
                    settings.Settings_DeviceUnit = (ProcessedPath.Substring(1));
                }
            }
        }

        /// <summary>
        /// Sends the variable list on a single control in two phases: first one call with the count
        /// and an empty name, then one call per entry with its position. The positions sent are the
        /// list positions, the same numbers AddVarTableEntry handed to EnvVarToRef.
        /// </summary>
        public void PutEnvVarTable(string scriptname, List<string> environmentVariables, JobType jobType)
        {
            var varTableSize = environmentVariables.Count;
            var environmentVariable = string.Empty;

            var control = this.engineFactory.Create();
            // varTableSize is passed by ref, so the loop bound is whatever it holds after this
            // call.
            control.cmc_PutEnvVarTable(scriptname, jobType, ref varTableSize, environmentVariable);
            for (var index = 0; index < varTableSize; ++index)
            {
                environmentVariable = environmentVariables[index];
                control.cmc_PutEnvVarTable(scriptname, jobType, ref index, environmentVariable);
            }
        }

        /// <summary>
        /// Allocates any missing text buffers before the engine fills the struct: 512, 4096 and 140
        /// ushort elements for device, filename and status. Any exception, including one from
        /// Create, is swallowed and reported only as state Inactive, so callers cannot tell an
        /// engine error from an idle job.
        /// </summary>
        public void GetJobStatus(ref NS_JOBSTATUS jobStatus)
        {
            try
            {
                if (jobStatus.device == null)
                    jobStatus.device = new ushort[2 * 256];

                if (jobStatus.filename == null)
                    jobStatus.filename = new ushort[2 * 2048];

                if (jobStatus.status == null)
                    jobStatus.status = new ushort[2 * 70];

                var control = this.engineFactory.Create();
                control.Job_GetStatus(ref jobStatus);
            }
            catch
            {
                jobStatus.state = JobStateCode.Inactive;
            }
        }

        /// <summary>
        /// Any failure in creating the control or in the ping reaches the caller as an exception.
        /// </summary>
        public void Ping()
        {
            var control = this.engineFactory.Create();
            control.Ctl_Ping();
        }

        public void DeleteScript(string scriptSpec, JobType jobtype)
        {
            var control = this.engineFactory.Create();
            control.cmc_DeleteScript(scriptSpec, jobtype);
        }

        public void GetSchedule(int id, out NS_SCHEDULE existingSchedule)
        {
            var control = this.engineFactory.Create();
            control.Sch_Get(id, out existingSchedule);
        }

        public void UpdateSchedule(ref NS_SCHEDULE existingSchedule)
        {
            var control = this.engineFactory.Create();
            control.Sch_Modify(ref existingSchedule);
        }

        public void AddSchedule(ref NS_SCHEDULE schedule, out int id)
        {
            var control = this.engineFactory.Create();
            control.Sch_Add(ref schedule, out id);
        }

        public void GetScheduleByIndex(int index, out NS_SCHEDULE schedule)
        {
            var control = this.engineFactory.Create();
            control.Sch_GetByIndex(index, out schedule);
        }

        public void GetSelectedPaths(string scriptPath, JobType jobType, ref int index, out string path)
        {
            var control = this.engineFactory.Create();
            control.cmc_GetSelectedPaths(scriptPath, jobType, ref index, out path);
        }

        public void GetDevices(int devType, out NS_DEVICES sdsDevices)
        {
            var control = this.engineFactory.Create();
            control.Ctl_GetDevices(devType, out sdsDevices);
        }

        public void RefreshPlugins(Dword pluginFlag)
        {
            var control = this.engineFactory.Create();
            control.Sds_RefreshPlugins(pluginFlag);
        }

        public void GetDRPaths(int asRoot, int diskNum, int itemNum, out string path, out int status, out string detail)
        {
            var control = this.engineFactory.Create();
            control.cmc_GetDRPaths(asRoot, diskNum, itemNum, out path, out status, out detail);
        }

        public void StringToId(string empty, out SdsId objectId)
        {
            var control = this.engineFactory.Create();
            control.Sds_StringToId(empty, out objectId);
        }

        /// <summary>
        /// Each find method below runs on a new control, so the SdsFind handle passed in is the
        /// only thing this class carries between successive calls of one search.
        /// </summary>
        public void AllocateFind(out SdsFind find)
        {
            var control = this.engineFactory.Create();
            control.Sds_AllocateFind(out find);
        }

        public void FindPluginFirst(SdsFind find, ref SdsId objectId, string sentPath, out SdsId retObjectId, out NS_OBJECTINFO info)
        {
            var control = this.engineFactory.Create();
            control.Sds_FindPluginFirst(find, ref objectId, sentPath, out retObjectId, out info);
        }

        public void IdToString(ref SdsId retObjectId, out string id)
        {
            var control = this.engineFactory.Create();
            control.Sds_IdToString(ref retObjectId, out id);
        }

        public void FindPluginNext(SdsFind find, out SdsId retObjectId, out NS_OBJECTINFO info)
        {
            var control = this.engineFactory.Create();
            control.Sds_FindPluginNext(find, out retObjectId, out info);
        }

        public void FindPluginClose(SdsFind find)
        {
            var control = this.engineFactory.Create();
            control.Sds_FindPluginClose(find);
        }

        public void ReleaseFind(SdsFind find)
        {
            var control = this.engineFactory.Create();
            control.Sds_ReleaseFind(find);
        }

        public void GetRegistrationInfo(out NS_REG_INFO reginfo)
        {
            var control = engineFactory.Create();
            control.Ctl_GetRegistrationInfo(out reginfo);
        }

        public void PutRegistrationInfo(ref NS_REG_INFO reginfo)
        {
            var control = engineFactory.Create();
            control.Ctl_PutRegistrationInfo(ref reginfo);
        }

        public void CheckCredentials(string domain, string user, string password, ref int passed)
        {
            var control = this.engineFactory.Create();
            control.cmc_CheckCredentials(domain, user, password, ref passed);
        }

        public void TestEmail(string senderName, string senderAddr, string sendTo, string sendCc, string smtpHost, int smtpAuth, int smtpPort, string smtpUser, string smtpPassword, int retries, int timeout, int useSSL, ref int passed)
        {
            var control = this.engineFactory.Create();
            control.cmc_TestEmail(senderName, senderAddr, sendTo, sendCc, smtpHost, smtpAuth, smtpPort, smtpUser, smtpPassword, retries, timeout, useSSL, out passed);
        }

        public void GetClientDetail(out int oemId, out string backupClientType, out string backupClientVersionNumber, out string backupClientLicenseType, out string backupClientLicense, out int isEnableReplication, out int isEnableSfrb, out int isVirtualizationOsAllowed)
        {
            var control = engineFactory.Create();
            control.cmc_GetClientDetail(out oemId, out backupClientType, out backupClientVersionNumber, out backupClientLicenseType, out backupClientLicense, out isEnableReplication, out isEnableSfrb, out isVirtualizationOsAllowed);
        }

        public void UpdateClientLicense(string licenseKey, out int status, out string detail)
        {
            var control = engineFactory.Create();
            control.cmc_UpdateClientLicense(licenseKey, out status, out detail);
        }

        public void GetScriptList(out string scriptname, JobType jobType, ref int index)
        {
            var control = this.engineFactory.Create();
            control.cmc_GetScriptList(out scriptname, jobType, ref index);
        }

        public void StopJob(JobStopCode jobStopCode)
        {
            var control = this.engineFactory.Create();
            control.Job_Stop(jobStopCode);
        }

        public void GetLicenseInfo(out NS_LIC_INFO licInfo)
        {
            var control = this.engineFactory.Create();
            control.Ctl_GetLicenseInfo(out licInfo);
        }

        /// <summary>
        /// Unlike FindPluginFirst, this search takes an SdsStore, the type OpenStore produces.
        /// </summary>
        public void FindObjectFirst(SdsFind sdsFind, SdsStore sdsStore, ref SdsId objectId, string path, out SdsId retObjectId, out NS_OBJECTINFO retObjectInfo)
        {
            var control = this.engineFactory.Create();
            control.Sds_FindObjectFirst(sdsFind, sdsStore, ref objectId, path, out retObjectId, out retObjectInfo);
        }

        public void FindObjectNext(SdsFind sdsFind, out SdsId objectId, out NS_OBJECTINFO objectInfo)
        {
            var control = this.engineFactory.Create();
            control.Sds_FindObjectNext(sdsFind, out objectId, out objectInfo);
        }

        public void FindObjectClose(SdsFind sdsFind)
        {
            var control = this.engineFactory.Create();
            control.Sds_FindObjectClose(sdsFind);
        }

        public void StartJob(ref NS_JOBINFO jobInfo)
        {
            var control = this.engineFactory.Create();
            control.Job_Start(ref jobInfo);
        }

        public void GetJobInfo(ref NS_JOBINFO jobInfo)
        {
            var control = this.engineFactory.Create();
            control.Job_GetInfo(ref jobInfo);
        }
		
        public void GetClientProperty(int cmcPropTypeIni, string key, out string value, out int status, out string detail)
        {
            var control = engineFactory.Create();
            control.cmc_GetClientProperty(cmcPropTypeIni, key, out value, out status, out detail);
        }

        public void GetDRImageType(string baseFile, out DrEncodingType encodingType, out DrImageType imageType, out int status, out string errDetail)
        {
            var control = engineFactory.Create();
            control.cmc_GetDRImageType(baseFile, out encodingType, out imageType, out status, out errDetail);
        }

        public void TestDRSecretKey(string baseFile, string secretKey, out int passed, out int status, out string errDetail)
        {
            var control = engineFactory.Create();
            control.cmc_TestDRSecretKey(baseFile, secretKey, out passed, out status, out errDetail);
        }

        /// <summary>
        /// The Instance and media id returned here have the types FindSessionFirst and OpenStore
        /// take, and OpenStore also takes the session id from a session search.
        /// </summary>
        public void FindMediaFirst(SdsFind mediaFinder, int volType, out Instance instance, out SdsId mediaId, out NS_MEDIAINFO mediaInfo)
        {
            var control = this.engineFactory.Create();
            control.Sds_FindMediaFirst(mediaFinder, volType, out instance, out mediaId, out mediaInfo);
        }

        public void FindSessionFirst(SdsFind sessionFinder, Instance instance, ref SdsId mediaId, out SdsId sessionId, out NS_SESSIONINFO sessionInfo, int queryForSlider)
        {
            var control = this.engineFactory.Create();
            control.Sds_FindSessionFirst(sessionFinder, instance, ref mediaId, out sessionId, out sessionInfo, queryForSlider);
        }

        public void FindSessionClose(SdsFind sessionFinder)
        {
            var control = this.engineFactory.Create();
            control.Sds_FindSessionClose(sessionFinder);
        }

        public void FindSessionNext(SdsFind sessionFinder, out SdsId sessionId, out NS_SESSIONINFO sessionInfo, int queryForSlider)
        {
            var control = this.engineFactory.Create();
            control.Sds_FindSessionNext(sessionFinder, out sessionId, out sessionInfo, queryForSlider);
        }

        public void FindMediaClose(SdsFind mediaFinder)
        {
            var control = this.engineFactory.Create();
            control.Sds_FindMediaClose(mediaFinder);
        }

        public void FindMediaNext(SdsFind mediaFinder, out Instance instance, out SdsId mediaId, out NS_MEDIAINFO mediaInfo)
        {
            var control = this.engineFactory.Create();
            control.Sds_FindMediaNext(mediaFinder, out instance, out mediaId, out mediaInfo);
        }

        public void OpenStore(Instance instance, ref SdsId sessionId, StoreOpenMode storeOpenMode, int baseTimeStore, int timeStore, out SdsStore sdsStore)
        {
            var control = engineFactory.Create();
            control.Sds_OpenStore(instance, ref sessionId, storeOpenMode, baseTimeStore, timeStore, out sdsStore);
        }

        public void ConfigureXspTempFolder(string tempFolder, out int status, out string detail)
        {
            var control = this.engineFactory.Create();
            control.cmc_ConfigTempFolderXSP(tempFolder, out status, out detail);
        }
		
        public void DeleteSchedule(int id)
        {
            var control = this.engineFactory.Create();
            control.Sch_Delete(id);
        }

        #region private methods
        /// <summary>
        /// Copies a structure to its unmanaged layout through a temporary HGlobal block of
        /// Marshal.SizeOf bytes, then returns a managed copy of those bytes.
        /// </summary>
        private static byte[] StructureToByteArray(object obj)
        {
            var len = Marshal.SizeOf(obj);

            var arr = new byte[len];

            var ptr = Marshal.AllocHGlobal(len);

            Marshal.StructureToPtr(obj, ptr, true);

            Marshal.Copy(ptr, arr, 0, len);

            Marshal.FreeHGlobal(ptr);

            return arr;
        }

        /// <summary>
        /// Returns a zero-filled array of newSize with the input copied to its front, so a 100-byte
        /// input gives 100 data bytes followed by 3996 zeros for a size of 4096. An input longer
        /// than newSize throws IndexOutOfRangeException.
        /// </summary>
        private static byte[] ReDim(byte[] array, int newSize)
        {
            var newArray = new byte[newSize];
            for (var index = 0; index < array.Length; ++index)
            {
                newArray[index] = array[index];
            }

            return newArray;
        }

        /// <summary>
        /// Writes only when a logger was supplied.
        /// </summary>
        private void LogError(string message)
        {
            if (logger != null)
            {
                logger.Error(message);
            }
        }

        private void LogDebug(string message)
        {
            if (logger != null)
            {
                logger.Debug(message);
            }
        }

        private void LogInfo(string message)
        {
            if (logger != null)
            {
                logger.Information(message);
            }
        }
        #endregion
    }
}
