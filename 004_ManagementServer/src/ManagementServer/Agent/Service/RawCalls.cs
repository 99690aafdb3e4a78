/*
 * Reads finished-job records from a backup engine and turns them into JobStates objects for
 * reporting. GetJobStatus asks GetJobList for job ids and skips any at or below the caller's
 * latestSent mark. For each remaining job it walks the job's extended log entries through
 * cmc_GetLogDbxEntry until the cookie stops advancing. GetJobList gathers ids from the Log_GetNext
 * walk in GetJobListBase and may add one more id from GetJobListBaseExtension. GetLatestRecorded
 * reduces that same list to its largest id, so its result can later be passed back as latestSent.
 * Engine failures are logged and swallowed rather than thrown.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using BackupClientEngineControlLib;

namespace ManagementServer.Agent.Service
{
    /// <summary>
    /// Holds one job's entry values. starttime and endtime stay 0 when their entry is absent or not
    /// an integer, and the string fields stay null when their key never appears.
    /// </summary>
    public class JobStates
    {
        public string jobId { get; set; }
        public string jobName { get; set; }
        public string jobType { get; set; }
        public string jobTypeStr { get; set; }
        public string jobIdHex { get; set; }
        public string logpath { get; set; }
        public int starttime { get; set; }
        public int endtime { get; set; }
        public bool succeeded { get; set; }
    }
    public class RawCalls
    {
        /// <summary>
        /// Appends qualifying jobs to js and returns false only when an exception reaches the outer
        /// catch. Jobs added before that point stay in the list. Example: with latestSent 42 and
        /// job ids 40 and 43, only 43 is queried.
        /// </summary>
        public bool GetJobStatus(int latestSent, ref List<JobStates> js, bool isFirstRun)
        {
            bool returnValue = true;
            // Set once any job yields at least one entry, including jobs later dropped by type,
            // and read only by the closing log line.
            bool gotValue = false;
            Logger.Write(String.Format("Processing GetJobStatus using latestSent value: {0}", latestSent));
            try
            {
                List<int> iJobList = GetJobList(true);
                if (iJobList.Count == 0)
                {
                    Logger.Write(String.Format("Backup client reports no jobs"));
                }
                else
                {
                    foreach (int job in iJobList)
                    {
                        int jobId = job;
                        if (jobId <= latestSent)
                        {
                            // The skip always happens, but it is logged only on the first run.
                            if (isFirstRun) Logger.Write(String.Format("Skipping jobId {0} due to 'latest sent' range", jobId));
                            continue;
                        }
                        JobStates js1 = new JobStates(); //holder object
                        js1.endtime = 0;
                        js1.starttime = 0;
                        int cookie = 0;
                        string key = "";
                        int cookieRef;
                        // Each call moves cookie on to the next entry, and a call that leaves it
                        // unchanged ends the walk. An unchanged cookie of 0 means the job returned
                        // no entries at all.
                        do
                        {
                            cookieRef = cookie;
                            nsc.pEngine.cmc_GetLogDbxEntry(ref jobId, ref cookie, key, out string entryKey, out string value);
                            if (cookieRef == cookie)
                            {
                                //sometimes they return 0
                                if (cookie != 0) break; //last one
                                Logger.Write(String.Format("No extensions available for jobId {0}", jobId));
                                break;
                            }

                            // Cookie 1 marks the first entry, so the id string is filled exactly
                            // once for each job that has entries.
                            if (cookie == 1)
                                js1.jobId = String.Format("{0}", jobId);

                            int iverify;
                            gotValue = true;

                            switch (entryKey)
                            {
                                case "starttime":
                                    if (int.TryParse(value, out iverify))
                                        js1.starttime = iverify;
                                    break;
                                case "endtime":
                                    if (int.TryParse(value, out iverify))
                                        js1.endtime = iverify;
                                    break;
                                case "errors":
                                    // Any errors value other than the exact text "0", including
                                    // empty text, is recorded as a failure.
                                    if (value == "0")
                                        js1.succeeded = true;
                                    else
                                        js1.succeeded = false;
                                    break;
                                case "starttimehex":
                                    js1.jobIdHex = value;
                                    break;
                                case "logpath":
                                    js1.logpath = value;
                                    break;
                                case "jobtype":
                                    js1.jobType = value;
                                    break;
                                case "jobtypetext":
                                    js1.jobTypeStr = value;
                                    break;
                                case "scriptsource":
                                    js1.jobName = value;
                                    break;
                            }
                        } while (true);
                        //jobs need a starttime and a jobtype of Archive(1) or Restore(3) to be reported on
                        if (cookie > 0 && js1.starttime > 0)
                        {
                            if (js1.jobType == "1" || js1.jobType == "3")
                            {
                                js.Add(js1);
                                Logger.Write(String.Format("Processing jobId {0} because its jobtype is {1}({2})", jobId, js1.jobType, js1.jobTypeStr));
                            }
                            else
                            {
                                Logger.Write(String.Format("Skipping jobId {0} because its jobtype is {1}({2})", jobId, js1.jobType, js1.jobTypeStr));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("Exception running GetJobStatus: {0}", ex.ToString()));
                returnValue = false;
            }
            if (returnValue && !gotValue) Logger.Write(String.Format("...and nothing new to report"));
            return returnValue;
        }
        /// <summary>
        /// This is a repeatable BC call sequence that will only return jobIDs associated with jobs completed and reported in the Job Log
        /// </summary>
        private List<int> GetJobList(bool dbxIncluded)
        {
            List<int> jobList = new List<int>();
            int latestLog = 0;
            GetJobListBase(ref jobList, ref latestLog);
            if (dbxIncluded)
            {
                GetJobListBaseExtension(ref jobList, latestLog);
            }
            return jobList;
        }

        private void GetJobListBase(ref List<int> jobList, ref int dblatest)
        {
            NS_LOG_INFO log = new NS_LOG_INFO();
            int cookieRef = 1;
            int cookie = 0;
            try
            {
                // Log_GetNext advances cookie, and the loop ends when a call leaves it unchanged.
                // dblatest ends as the largest logId seen, which the extension lookup compares
                // against.
                while (true)
                {
                    cookieRef = cookie;
                    nsc.pEngine.Log_GetNext(ref cookie, out log);
                    if (cookieRef == cookie)
                    {
                        break;
                    }
                    jobList.Add(log.logId);
                    if (log.logId > dblatest) { dblatest = log.logId; }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the walk early, but ids already added are kept and returned.
                Logger.Write(String.Format("GetJobList threw: {0}", ex.ToString()));
            }
        }
        private void GetJobListBaseExtension(ref List<int> jobList, int dblatest)
        {
            int cookie = 0;
            int cookieref = 0;
            string key = "starttime";
            try
            {
                // Makes one lookup with both cookies at 0 and the key "starttime". If the value
                // parses as an integer greater than dblatest, it is appended as an extra id.
                // Example: with dblatest 10, a value of "12" adds 12, while "9" adds nothing.
                nsc.pEngine.cmc_GetLogDbxEntry(ref cookie, ref cookieref, key, out _, out string val);
                if (int.TryParse(val, out int jobid))
                {
                    if (dblatest < jobid)
                    {
                        dblatest = jobid;
                        jobList.Add(jobid);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("Exception running GetJobListBaseExtension: {0}", ex.ToString()));
            }
        }
        /// <summary>
        /// Returns the largest id from GetJobList, or 0 for an empty list. Because latest starts at
        /// 0, a list of only negative ids also yields 0. Example: ids 3, 7 and 5 give 7.
        /// </summary>
        public int GetLatestRecorded(bool withActive)
        {
            int latest = 0;
            List<int> iJobList = GetJobList(withActive);
            if (iJobList.Count == 0)
            {
                return 0;
            }
            foreach (int jobId in iJobList)
            {
                if (jobId > latest) { latest = jobId; }
            }
            return latest;
        }
    }
}
