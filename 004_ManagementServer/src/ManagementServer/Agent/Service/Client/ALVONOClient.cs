using ALVONO;
using ManagementServer.Agent.Service.Client.Exceptions;
using ManagementServer.Common;
using System;
using System.Collections.Generic;
using BackupClientEngineControlLib;


namespace ManagementServer.Agent.Service.Client
{
    /// <summary>
    /// This Client passes tasks  to the BackupEngine
    /// </summary>
    public class RawCalls : IRawCalls
    {
        /// <summary>
        /// Both dependencies are stored as given; the constructor does not check them for null.
        /// </summary>
        private readonly ALVONO.ILogger logger;
        private readonly ALVONO.IControlFactory backupEngineFactory;

        public RawCalls(ALVONO.ILogger logger, ALVONO.IControlFactory backupEngineFactory)
        {
            this.logger = logger;
            this.backupEngineFactory = backupEngineFactory;
        }

        /// <summary>
        /// JobStates that are older than or equal to the latestSent value will be skipped
        /// </summary>
        /// <returns>returns false if COM error.  Can be safely called again at the next interval.</returns>
        public bool GetJobStatus(int latestSent, ref List<JobStates> jobStates, bool isFirstRun)
        {
            var returnSuccess = true;
            var anythingNew = false;

            logger.Information(string.Format("Processing GetJobStatus using latestSent value: {0}", latestSent));
            
            try
            {
                // Passing true also adds the newest start time from log.dbx when it is newer than
                // anything in log.bin.
                var jobList = GetJobList(true);
                if (jobList.Count == 0)
                {
                    logger.Information("Backup client reports no jobs");
                }

                foreach (var jobId in jobList)
                {
                    // Skip over jobs that were in the past but we didn't see them last time
                    // skip over jobs that were already sent
                    if (jobId <= latestSent)
                    {
                        if (isFirstRun) logger.Information(string.Format("Skipping jobId {0} due to 'latest sent' range", jobId));
                        continue;
                    }

                    // valIndex ends above zero only if the backup engine returned at least one
                    // log.dbx entry for this job.
                    var valIndex = 0;
                    var jState = GetJobStatus(jobId, out valIndex);
                    if (valIndex > 0)
                    {
                        anythingNew = true;
                    }

                    // A job with no parsed start time is left out, even when it has entries, so it
                    // can be picked up on a later pass.
                    if (valIndex > 0 && jState.StartTime > 0)
                    {
                        // Only the job types listed below are reported; every other type is logged
                        // and skipped.
                        switch (jState.JobTypeInt)
                        {
                            case (int)BackupEngineJobType.Backup:
                            case (int)BackupEngineJobType.Restore:
                            case (int)BackupEngineJobType.Consolidate:
                            case (int)BackupEngineJobType.ConsolidateNEW:
                            case (int)BackupEngineJobType.UniversalRestore:                            
                            case (int)BackupEngineJobType.VmFileLevelRestore:
                            case (int)BackupEngineJobType.SyntheticBackup:
                                jobStates.Add(jState);
                                logger.Information(string.Format("Processing jobId {0} because its jobtype is {1}", jobId, jState.JobTypeStr));
                                continue;
                            default:
                                logger.Information(string.Format("Skipping jobId {0} because its jobtype is {1}", jobId, jState.JobTypeStr));
                                continue;
                        }   
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Exception running GetJobStatus: {0}", ex));
                returnSuccess = false;
            }
            
            if (returnSuccess && !anythingNew)
            {
                logger.Information("...and nothing new to report"); 
            } 
            
            return returnSuccess;
        }

        /// <summary>
        /// Reads the log.dbx entries for one job one at a time until the engine stops moving
        /// valIndex forward.
        /// </summary>
        public JobStates GetJobStatus(int jobId, out int valIndex)
        {
            var jState = new JobStates
            {
                EndTime = 0,
                StartTime = 0
            };
            valIndex = 0;
            var filter = String.Empty;

            // The loop only ends when a call leaves valIndex unchanged, so it depends on the
            // engine eventually doing that.
            for (; ; )
            {
                var pos = valIndex;
                string idx;
                string val;
                // A new engine control is created for every entry read, and jobId is passed by
                // ref, so the engine can rewrite it.
                backupEngineFactory.Create().cmc_GetLogDbxEntry(ref jobId, ref valIndex, filter,
                    out idx, out val);
                
                // If this was the last extension we check from the log,
                // break out of the loop. 
                if (pos == valIndex)
                {
                    if (valIndex == 0)
                    {
                        logger.Information(string.Format("No extensions available for jobId {0}", jobId));
                    }
                    break;
                }

                // The id is taken once, on the first entry, after the engine may already have
                // changed jobId.
                if (valIndex == 1)
                {
                    // jobId in log.dbx reflects the *last* time the job was run, not the current time.
                    // We use this ID to lookup the job status in the event log, which only has
                    // start time as its reference to job id.
                    jState.JobId = string.Format("{0}", jobId);
                }

                switch (idx)
                {
                    case "endtime":
                        {
                            int n;
                            // A value that does not parse is ignored, and the field keeps its
                            // earlier value.
                            if (!int.TryParse(val, out n)) continue;
                            jState.EndTime = n;
                            continue;
                        }

                    case "errors":
                        {
                            // When the value does not parse, n is 0, so Succeeded becomes true
                            // while Errors is left unset.
                            int n;
                            if (int.TryParse(val, out n))
                            {
                                jState.Errors = n != 0;
                            }
                            jState.Succeeded = (n == 0);
                            continue;
                        }

                    case "jobtype":
                        {
                            int n;
                            if (!int.TryParse(val, out n)) continue;
                            jState.JobTypeInt = n;
                            continue;
                        }

                    case "jobtypetext":
                        {
                            jState.JobTypeStr = val;
                            continue;
                        }

                    case "logpath":
                        {
                            jState.LogPath = val;
                            continue;
                        }

                    // Whichever of these two keys comes later overwrites JobName.
                    case "scriptsource":
                    case "sessionname":
                        {
                            jState.JobName = val;
                            continue;
                        }

                    case "starttime":
                        {
                            int n;
                            if (!int.TryParse(val, out n)) continue;
                            jState.StartTime = n;
                            continue;
                        }

                    case "starttimehex":
                        {
                            jState.JobIdHex = val;
                            continue;
                        }

                    case "warnings":
                        {
                            int n;
                            if (int.TryParse(val, out n))
                            {
                                jState.Warnings = n != 0;
                            }
                            continue;
                        }
                } // End of switch
            } // End of while loop

            return jState;
        }
        
        /// <summary>
        /// Returns 0 when there are no jobs, and otherwise the highest id, for example 7 from the
        /// list {3, 7, 5}.
        /// </summary>
        public int GetLatestRecorded(bool withActive)
        {
            var latest = 0;
            var jobList = GetJobList(withActive);
            if (jobList.Count == 0)
            {
                return 0;
            }
            
            foreach (var jId in jobList)
            {
                if (jId > latest) {latest = jId;}
            }

            return latest;
        }

        /// <summary>
        /// Duplicates are possible only through the log.dbx addition, and that addition is guarded
        /// by a larger-than check.
        /// </summary>
        public List<int> GetJobList(bool dbxIncluded)
        {
            var jobList = new List<int>();
            var latestJobId = 0;

            GetJobListBase(ref jobList, ref latestJobId);

            if (dbxIncluded)
            {
                GetJobListBaseExtension(ref jobList, latestJobId);
            }
            return jobList;
        }

        #region Methods that call BackupClientEngineControlLib
        /// <summary>
        /// latestJobId ends as the highest logId read, and it stays at its starting value if
        /// log.bin is empty.
        /// </summary>
        private void GetJobListBase(ref List<int> jobList, ref int latestJobId)
        {
            // For the "normal" case, we want to use Log_GetNext, which pulls from
            // the log.bin file.  This doesn't include "extended" info (see below)
            var logIndex = 0;
            try
            {
                for (; ; )
                {
                    // The loop iterates as it reads values from the log.bin file.
                    // We check the log counter before and after we run the check,
                    // using the before vs after values as a way to break out of the loop
                    var position = logIndex;
                    NS_LOG_INFO well;
                    backupEngineFactory.Create().Log_GetNext(ref logIndex, out well);

                    ////If this was the last log Id from log.bin, break out of the loop.
                    if (position == logIndex)
                    {
                        break;
                    }
                    
                    jobList.Add(well.logId);
                    if (well.logId > latestJobId)
                    {
                        latestJobId = well.logId;
                    }
                } // End of "GetNext" while loop
            }
            catch {}   // Continue on if there was a COM error
        }

        /// <summary>
        /// The Extension method returns jobIds from log.dbx, including jobs that
        /// do not exist in log.bin.
        /// </summary>
        private void GetJobListBaseExtension(ref List<int> jobList, int latestJobId)
        {
            var valIndex = 0;
            var idx = 0;
            var client = backupEngineFactory.Create();
            
            try
            {
                string name; string val;
                // Only the first starttime entry, at index 0, is read, and it is taken as the
                // newest log.dbx job.
                client.cmc_GetLogDbxEntry(ref idx, ref valIndex, "starttime", out name, out val);
                
                // We want to check for new occurances jobs in log.dbx vs log.bin,
                // and skip if dbx id is in log.bin
                int dbLatestId;
                // Adding the id only when it is greater than every id from log.bin keeps it from
                // being listed twice.
                if (int.TryParse(val, out dbLatestId) && latestJobId < dbLatestId)
                {
                    jobList.Add(dbLatestId);
                }
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Exception running GetJobListBaseExtension: {0}", ex));
            }
        }
        #endregion
    }

    /// <summary>
    /// Values are read from and written to HKLM\SOFTWARE\AlsaNix\CMC, so writing needs rights to
    /// HKLM.
    /// </summary>
    public class RegistryHelper
    {
        private const string IdentityKeyName = "Identity";

        private readonly ALVONO.ILogger logger;

        public RegistryHelper(ALVONO.ILogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Returns the client identity by reading from the registry.
        /// </summary>
        /// <param name="defaultValue">It is the default id if not found from the registry. Use together with SetIdentity().</param>
        public System.Guid GetIdentity(System.Guid defaultValue)
        {
            // RegReadValue returns null on any failure, and that falls back to defaultValue.
            var strClientKeyValue = RegReadValue(IdentityKeyName);
            if (string.IsNullOrEmpty(strClientKeyValue))
            {
                return defaultValue;
            }

            // A stored value that is not a GUID makes this throw, because the Guid constructor
            // rejects it.
            return new System.Guid(strClientKeyValue);
        }

        public void SetIdentity(System.Guid identity)
        {
            RegWriteValue(IdentityKeyName, identity.ToString());
        }

        /// <summary>
        /// Every failure is logged and swallowed, so a caller cannot tell whether the write
        /// succeeded.
        /// </summary>
        public void RegWriteValue(string key, string value)
        {
            try
            {
                //Command to create SubKey
                var hklmSoftwareReg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
                if (hklmSoftwareReg == null) { throw new Exception("Failed to open HKEY_LOCAL_MACHINE\\SOFTWARE"); }

                // CreateSubKey opens the key if it already exists, so calling this again is
                // harmless.
                hklmSoftwareReg.CreateSubKey("AlsaNix");
                var strKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\AlsaNix", true);
                if (strKey == null) { throw new Exception("Failed to open HKEY_LOCAL_MACHINE\\SOFTWARE\\AlsaNix"); }

                var cmcReg = strKey.CreateSubKey("CMC");
                if (cmcReg == null) { throw new Exception("Failed to create HKEY_LOCAL_MACHINE\\SOFTWARE\\AlsaNix\\CMC"); }

                cmcReg.SetValue(key, value);
                logger.Information(string.Format("Success writing {0} to registry: {1}", key, value));
            }
            catch (Exception e)
            {
                logger.Error(string.Format("Exception writing ID to registry: {0}\r\nError:{1}", value, e));
            }
        }

        public string RegReadValue(string key)
        {
            //Read the key from registry
            string reg = null;
            try
            {
                var subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\AlsaNix\\CMC");
                if (subKey != null)
                {
                    // A missing value makes GetValue return null, and ToString then throws, which
                    // the catch turns into a null result.
                    reg = subKey.GetValue(key).ToString();
                    logger.Information(string.Format("Picked up this value from registry: {0}", reg));
                }
                else
                {
                    logger.Information(string.Format("Unable to open HLKM\\SOFTWARE\\AlsaNix\\CMC\\{0}. Value may be created for future use.", key));
                }
            }
            catch
            {
                logger.Error(string.Format("Exception reading registry for {0} value.", key));
            }
            return reg;
        }
    }

    public class MediaRefs
    {
        public Instance Sdd { get; set; }

        public SdsId Id { get; set; }

        public NS_MEDIAINFO MediaInfo { get; set; }
    }

    public class SessionRefs
    {
        public Instance Sdd { get; set; }

        public SdsId Id { get; set; }

        public NS_SESSIONINFO SessionInfo { get; set; }

    }
}
