/*
 * Bridges management-server requests to the backup engine reached through nsc.pEngine:
 * registration updates, credential and email tests, backup script listing, one-off job scheduling
 * and stopping, device listing, and restore browsing and launching. Most public methods wrap one
 * engine call, log any exception through Logger.Write and fall back to a default result instead of
 * throwing. Restore support is layered: GetRestoreMediaList lists categories, then volumes through
 * FindMedia, then backup sets through FindSessions. GetRestoreObjects and StartRestoreJob resolve
 * a volume with GetMediaInfo and a session with GetSessionInfo, then open it with SelectSession.
 * SelectSession leaves the open store in the static m_hStore, which GetRestoreObjects enumerates,
 * and the static running* fields let repeat browse calls on the same media skip reopening it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using BackupClientEngineControlLib;
using ManagementServer.Agent.Service.AgentService;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.ServiceModel;

namespace ManagementServer.Agent.Service
{
    /// <summary>
    /// Every member is static, so m_hStore and the running* fields are shared by all callers of the
    /// class for the life of the process.
    /// </summary>
    public class CallbackSupport
    {

        // store handle of the selected session
        private static SdsStore m_hStore;

        /// <summary>
        /// Update reginfo to indicate eval mode has started.
        /// </summary>
        public static void SetEvalStarted()
        {
            try
            {
                NS_REG_INFO pRegInfo;

                // The whole registration record is read first, so the record passed back below
                // differs from it only in regStartTrialDate.
                nsc.pEngine.Ctl_GetRegistrationInfo(out pRegInfo);
                // Only a record whose regHasStartedTrial is 0 is changed; any other value leaves
                // the stored start date as it is.
                if (pRegInfo.regHasStartedTrial == 0)
                {
                    // Local clock time goes through AdjustForDST before DateTimeToLong converts it
                    // to the engine's long form, the same sequence JobStart uses for its delayed
                    // start time.
                    DateTime sysTime = System.DateTime.Now;
                    sysTime = nsc.AdjustForDST(sysTime);
                    pRegInfo.regStartTrialDate = nsc.DateTimeToLong(sysTime);

                    nsc.pEngine.Ctl_PutRegistrationInfo(ref pRegInfo);
                }
            }
            catch (Exception e)
            {
                // Failures are only logged; the caller gets no sign that the trial date was not
                // written.
                Logger.Write(string.Format("Error updating reginfo regStartTrialDate member: {0}", e.Message));
            }

        } // CallbackSupport.SetEvalStarted

        /// <summary>
        /// Verify the domain credentials, returning appropriate status.
        /// </summary>
        /// <param name="domain">The domain.</param>
        /// <param name="user">The user name.</param>
        /// <param name="password">The password.</param>
        /// <returns>The validated status.</returns>
        public static bool TestCredentials(string domain, string user, string password)
        {
            // status stays 0 unless the engine sets it, so an exception from the call leaves it at
            // 0 and the method returns false.
            int status = 0;

            try
            {
                nsc.pEngine.cmc_CheckCredentials(domain, user, password, ref status);

            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Error Checking Credentials: {0}", e.Message));
            }

            // Only a status of exactly 1 counts as valid; 0 and any other code from the engine map
            // to false.
            if (status == 1) return true;
            else return false;

        } // CallbackSupport.TestCredentials

        /// <summary>
        /// Passes the policy's email settings, plus a separately supplied SMTP password, to the
        /// engine's email test and returns true only when the engine reports status 1.
        /// </summary>
        public static bool TestEmailSettings(BasePolicySettings settings, string smtpPswd)
        {
            int status = 0;

            // These m_ names are locals copied from the policy, not fields of the class.
            String m_sendname = settings.EmailSendName;
            String m_sender = settings.EmailSendFrom;       // From
            String m_recipient = settings.EmailSendTo;     // To
            String m_ccrecipient = settings.EmailSendCc;        // CC
            String m_server = settings.EmailSMTPHost;

            // SMTP Authentication
            bool m_auth = settings.EmailSMTPAuthenticate.HasValue ? settings.EmailSMTPAuthenticate.Value : false;
            // Unset nullable settings fall back to defaults: port 25, one retry, timeout 5, no SSL
            // and no authentication; BuildRestoreScript applies the same defaults.
            int m_port = settings.EmailSMTPPort.HasValue ? settings.EmailSMTPPort.Value : 25;
            String m_username = settings.EmailSMTPUserName;
            int m_retries = settings.EmailRetries.HasValue ? settings.EmailRetries.Value : 1;
            int m_timeout = settings.EmailTimeout.HasValue ? settings.EmailTimeout.Value : 5;
            bool m_usingssl = settings.EmailUseSsl.HasValue ? settings.EmailUseSsl.Value : false;

            try
            {
                // Booleans are passed to the engine as 1 or 0 integers, and smtpPswd is passed as
                // given, apart from the settings object.
                nsc.pEngine.cmc_TestEmail(m_sendname, m_sender, m_recipient, m_ccrecipient, m_server,
                    m_auth ? 1 : 0, m_port, m_username, smtpPswd, m_retries, m_timeout, m_usingssl ? 1 : 0, ref status);

            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Error Checking Credentials: {0}", e.Message));
            }

            // As in TestCredentials, status 1 is the only success value and an exception leaves it
            // at 0, giving false.
            if (status == 1) return true;
            else return false;

        } // CallbackSupport.TestEmailSettings

        /// <summary>
        /// Get the script list.
        /// </summary>
        /// <param name="scriptList">The script list.</param>
        public static void GetScriptList(ref List<string> scriptList)
        {
            try
            {
                string scriptName;
                // Only backup scripts are listed; the job type is fixed to jobType.jt_backup.
                jobType type = jobType.jt_backup;

                int pStatus = 0;
                int pTotal = 0;

                // The first call is made with pStatus 0 and returns the first script name; the
                // value it leaves in pStatus is then used as the total number of scripts.
                nsc.pEngine.cmc_GetScriptList(out scriptName, type, ref pStatus);
                if (0 == pStatus) return;                       // if no scripts found, return empty list
                // Text from the last dot on is cut off, so "Daily.nbk" becomes "Daily", the form
                // JobStart expects before it appends ".nbk" again. A name with no dot makes
                // LastIndexOf return -1, Substring throws, and the catch below logs it.
                scriptName = scriptName.Substring(0, scriptName.LastIndexOf('.'));
                scriptList.Add(scriptName);
                // Example: a first call that leaves pStatus at 3 gives pTotal 3, and the loop then
                // fetches indices 1 and 2, for three names in all.
                pTotal = pStatus;
                pStatus = 1;

                while (pStatus < pTotal)
                {
                    // pStatus carries the index of the entry to fetch; after each call it is
                    // incremented from whatever value the engine left in it.
                    nsc.pEngine.cmc_GetScriptList(out scriptName, type, ref pStatus);
                    scriptName = scriptName.Substring(0, scriptName.LastIndexOf('.'));
                    scriptList.Add(scriptName);
                    pStatus++;
                }
            }
            catch (Exception e)
            {
                // On any exception the list keeps the names added before it; the list is not
                // cleared here, so names are appended to whatever the caller passed in.
                Logger.Write(string.Format("Error: {0}", e.ToString()));
            }

        } // CallbackSupport.GetScriptList

        /// <summary>
        /// Start a job for the given job name.
        /// </summary>
        /// <param name="jobName">The job name.</param>
        public static void JobStart(string jobName)
        {
            string tmppath;
            // Builds a one-time schedule entry that runs the named script 15 seconds from now, so
            // a backup is started by scheduling it rather than by Job_Start.
            NS_SCHEDULE m_tmpSCH = new NS_SCHEDULE();

            // The schedule carries fixed-size ushort buffers that PutString fills: 100 units for
            // the name and run-as user, 4096 for the script path, and seven day-of-week slots that
            // stay zero for a run-once schedule.
            m_tmpSCH.schName = new ushort[100];
            m_tmpSCH.runAs = new ushort[100];
            m_tmpSCH.scriptPath = new ushort[4096];
            m_tmpSCH.dayOfWeekMask = new int[7];

            // Run once setting
            m_tmpSCH.schMode = (int)SchInfo.SM_RUN_ONCE;

            // start time
            DateTime sysTime = System.DateTime.Now;
            sysTime = sysTime.AddSeconds(15);           // delay start so date time has time to flow to agent after SCH_ADD
            // The delayed time goes through AdjustForDST and DateTimeToLong, as in SetEvalStarted.
            sysTime = nsc.AdjustForDST(sysTime);
            m_tmpSCH.startTime = nsc.DateTimeToLong(sysTime);

            // Schedule name (same as script name)
            tmppath = jobName;
            // The schedule is named after the job itself, matching the script name GetScriptList
            // returns.
            nsc.PutString(tmppath, m_tmpSCH.schName);

            // Script name
            tmppath = @"\cmc\" + tmppath + ".nbk";
            // Example: jobName "Daily" gives the script path \cmc\Daily.nbk.
            nsc.PutString(tmppath, m_tmpSCH.scriptPath);

            // RunAsUser, empty string
            tmppath = "";
            nsc.PutString(tmppath, m_tmpSCH.runAs);

            int starttask;

            try
            {
                // Sch_Add failures are only logged; the method returns normally whether or not the
                // schedule was added.
                nsc.pEngine.Sch_Add(ref m_tmpSCH, out starttask);
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Error: {0}", e.ToString()));
            }
        } // CallbackSupport.JobStart

        /// <summary>
        /// Stop the currently running job.
        /// </summary>
        public static void JobStop()
        {
            try
            {
                // The literal 5 equals StopMode.NS_STOP_IMMEDIATELY declared in this class;
                // exceptions are logged and swallowed.
                nsc.pEngine.Job_Stop(0x00000005);
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Error: {0}", e.ToString()));
            }
        } // CallbackSupport.JobStop

        /// <summary>
        /// Get the device list by making a Ctl_GetDevice call and iterating through the list.
        /// </summary>
        /// <param name="deviceList">The device list.</param>
        public static void GetDeviceList(ref List<BackupDestinationObject> deviceList)
        {
            try
            {
                NS_DEVICES pList = new NS_DEVICES();
                nsc.pEngine.Ctl_GetDevices(-1, out pList);      // -1 to get all devices localcache can detect
                // Only the first numDevices entries of pList.device are read, and each becomes one
                // BackupDestinationObject whose Name keeps the engine's full display text.
                for (int i = 0; i < pList.numDevices; i++)
                {
                    BackupDestinationObject tmpdevice = new BackupDestinationObject();
                    string devname = nsc.GetString(pList.device[i].name);
                    tmpdevice.Name = devname;

                    // Path defaults to the trimmed name and is shortened below only for
                    // drive-letter volumes.
                    string devpath = devname.Trim();

                    if (devname.IndexOf(':') == 1)                  // if it contains a colon in the 2nd position, must be a volume
                    {
                        int indx;
                        if ((indx = devname.IndexOf(' ')) > 0)      // if it contains a space then just want the first part
                        {
                            // Example: "C: Local Disk" has ':' at index 1 and its first space at
                            // index 2, so Path becomes "C:" while Name stays "C: Local Disk".
                            devpath = devname.Substring(0, indx);
                        }
                    }
                    tmpdevice.Path = devpath;
                    // Removable, fixed and network disks and network paths are marked as having
                    // children; every other media type, such as tape or CD, gets HasChildren
                    // false.
                    if (pList.device[i].devtype == (int)NSMediaType.NS_REMOVABLE_DISK ||
                        pList.device[i].devtype == (int)NSMediaType.NS_FIXED_DISK ||
                        pList.device[i].devtype == (int)NSMediaType.NS_NETWORK_DISK ||
                        pList.device[i].devtype == (int)NSMediaType.NS_NETWORK_PATH)
                    {
                        tmpdevice.HasChildren = true;
                    }
                    else
                    {
                        tmpdevice.HasChildren = false;
                    }

                    deviceList.Add(tmpdevice);
                }
            }
            catch (Exception e)
            {
                // An exception stops the loop, and devices added before it remain in the caller's
                // list.
                Logger.Write(string.Format("Error in CallbackSupport::GetDeviceList: {0}", e.ToString()));
            }
        } // CallbackSupport.GetDeviceList

        /// <summary>
        /// Get the restore media list.
        /// </summary>
        /// <param name="rmList">The restore media list.</param>
        /// <param name="rstMedia">The restore media.</param>
        public static void GetRestoreMediaList(ref List<RestoreMedia> rmList, RestoreMedia rstMedia)
        {
            // The requested media name picks the mode: a null rstMedia or empty Media lists
            // categories, a Category entry lists its volumes, and a Volume entry lists that
            // volume's backup sets.
            string finalausepath = string.Empty;
            if (rstMedia != null)
            {
                finalausepath = rstMedia.Media;
            }
            // get the list of media present
            try
            {
                // typpres and NSCatName share indices 0 to 6, so a 1 in typpres[p] emits the
                // category named NSCatName[p].
                int[] typpres = new int[7];         // size 7 to cover all cats plus nnweb and net srv
                // dvtypes is indexed directly by NSMediaType value, so it needs NS_STUB + 1 = 13
                // slots for values 0 through 12.
                int[] dvtypes = new int[(int)NSMediaType.NS_STUB + 1];

                if (string.IsNullOrEmpty(finalausepath))
                {
                    // find all media types present and show categories
                    for (int i = (int)NSMediaType.NS_REMOVABLE_DISK; i <= (int)NSMediaType.NS_STUB; i++)
                    {
                        // With NeedMediaList false, FindMedia adds nothing to rmList and only
                        // reports whether a named volume of type i exists, stopping at the first
                        // one.
                        if (FindMedia(i, ref rmList, false))
                        {
                            // Several media types fold into one category: CD, DVD and CDDVD into
                            // slot 2, both network types into slot 4, grid and stub into slot 6.
                            switch (i)
                            {
                                case (int)NSMediaType.NS_REMOVABLE_DISK:
                                    typpres[0] = 1;
                                    break;
                                case (int)NSMediaType.NS_FIXED_DISK:
                                    typpres[1] = 1;
                                    break;
                                case (int)NSMediaType.NS_DVD:
                                case (int)NSMediaType.NS_CD:
                                case (int)NSMediaType.NS_CDDVD:
                                    typpres[2] = 1;
                                    break;
                                case (int)NSMediaType.NS_TAPE:
                                    typpres[3] = 1;
                                    break;
                                case (int)NSMediaType.NS_NETWORK_DISK:
                                case (int)NSMediaType.NS_NETWORK_PATH:
                                    typpres[4] = 1;
                                    break;
                                case (int)NSMediaType.NS_NNWEB:
                                    typpres[5] = 1;
                                    break;
                                case (int)NSMediaType.NS_GRID:
                                case (int)NSMediaType.NS_STUB:
                                    typpres[6] = 1;
                                    break;
                                // NS_CHANGER and NS_SYNC_DISK fall to default and mark no
                                // category, so volumes of those types are not offered by this
                                // listing.
                                default:
                                    continue;
                            }
                        }
                    }
                    // Categories are added in slot order, not discovery order, and each appears at
                    // most once however many types or volumes feed it.
                    for (int p = 0; p < 7; p++)
                    {
                        if (typpres[p] != 0)
                        {
                            // Category rows carry only a display name, with no date, counts or
                            // device location.
                            RestoreMedia rngrid = new RestoreMedia();
                            rngrid.Media = NSCatName[p];
                            rngrid.Type = RestoreMediaType.Category;
                            rngrid.CreatedOn = null;
                            rngrid.TotalFiles = null;
                            rngrid.TotalBytes = null;
                            rngrid.DeviceLocation = string.Empty;

                            rmList.Add(rngrid);
                        }
                    }
                }
                else if (rstMedia.Type == RestoreMediaType.Category)
                {
                    for (int p = 0; p < 7; p++)
                    {
                        // Example: "Network Backups" matches slot 4, which marks NS_NETWORK_PATH
                        // and NS_NETWORK_DISK in dvtypes.
                        if (finalausepath == NSCatName[p])
                        {
                            switch (p)
                            {
                                case 0:
                                    dvtypes[(int)NSMediaType.NS_REMOVABLE_DISK] = 1;
                                    break;
                                case 1:
                                    dvtypes[(int)NSMediaType.NS_FIXED_DISK] = 1;
                                    break;
                                case 2:
                                    dvtypes[(int)NSMediaType.NS_CD] = 1;
                                    dvtypes[(int)NSMediaType.NS_DVD] = 1;
                                    dvtypes[(int)NSMediaType.NS_CDDVD] = 1;
                                    break;
                                case 3:
                                    dvtypes[(int)NSMediaType.NS_TAPE] = 1;
                                    break;
                                case 4:
                                    dvtypes[(int)NSMediaType.NS_NETWORK_PATH] = 1;
                                    dvtypes[(int)NSMediaType.NS_NETWORK_DISK] = 1;
                                    break;
                                case 5:
                                    dvtypes[(int)NSMediaType.NS_NNWEB] = 1;
                                    break;
                                case 6:
                                    dvtypes[(int)NSMediaType.NS_GRID] = 1;
                                    dvtypes[(int)NSMediaType.NS_STUB] = 1;
                                    break;
                                default:
                                    continue;
                            }
                        }
                    }
                    // Each marked type is searched with NeedMediaList true, so every named volume
                    // of that type is appended as a Volume row; types are visited in enum order.
                    for (int i = (int)NSMediaType.NS_REMOVABLE_DISK; i <= (int)NSMediaType.NS_STUB; i++)
                    {
                        if (dvtypes[i] != 0)
                        {
                            FindMedia(i, ref rmList, true);
                        }
                    }

                }
                else if (rstMedia.Type == RestoreMediaType.Volume)
                {
                    MediaRefs mref;
                    int dvtype;

                    // For a volume, its name and device location are matched across types 0 to 12,
                    // and only the first match's sessions are listed.
                    mref = new MediaRefs();
                    
                    string fausePath  = rstMedia.Media;
                    string fauseDevLocation = rstMedia.DeviceLocation;
                    for (dvtype = (int)NSMediaType.NS_REMOVABLE_DISK; dvtype <= (int)NSMediaType.NS_STUB; dvtype++)
                    {
                        // An empty DeviceLocation matches any device unit in GetMediaInfo, so then
                        // the first volume with the right name is used.
                        if (GetMediaInfo(ref mref, dvtype, fausePath, fauseDevLocation))
                        {
                            // FindSessions appends one BackupSet row for each named session on
                            // that volume.
                            FindSessions(ref rmList, mref.hSDD, mref.id);
                            break;
                        }
                    }
                }
                else
                {
                    // Reached when Media is non-empty but Type is neither Category nor Volume, for
                    // example a BackupSet row passed back in.
                    Logger.Write("Error in GetRestoreMediaList - passed in RestoreMedia object in unexpected state, cannot process");
                }
            }
            catch (Exception e)
            {
                // Anything thrown by the helpers, including rethrown find-allocation failures,
                // lands here; rows added before the failure stay in rmList.
                Logger.Write(string.Format("Error in CallbackSupport::GetRestoreMediaList: {0}", e.ToString()));
            }
        } // CallbackSupport.GetRestoreMediaList

        /// <summary>
        /// Get restore objects.
        /// </summary>
        /// <param name="backupSourceObjects">The backup source objects.</param>
        /// <param name="media">The media.</param>
        /// <param name="sessionName">The session name.</param>
        /// <param name="inpath">The path.</param>
        /// <param name="secretKey">The key.</param>
        public static void GetRestoreObjects(ref List<BackupSourceObject> backupSourceObjects, RestoreMedia media, string sessionName, string inpath, string secretKey)
        {
            // A null or empty inpath browses from the top level; path is a non-null string from
            // here on.
            string path = string.Empty;
            if (!string.IsNullOrEmpty(inpath))
            {
                path = inpath;
            }

            // The store is reopened when inpath is null or the media name or device location
            // differs from the previous call; otherwise the session already held in m_hStore is
            // reused. A null inpath therefore forces a fresh open even for the same media, while
            // an empty string does not.
            if ((inpath == null) || (runningMediaName != media.Media) || (runningDevLocation != media.DeviceLocation))
            {
                runningMediaName = media.Media;
                runningDevLocation = media.DeviceLocation;
                runningSecretKey = secretKey;
                bool found = false;
                MediaRefs mref = new MediaRefs();
                SessionRefs sref = new SessionRefs();

                // find media refs for this media
                for (int devtype = (int)NSMediaType.NS_REMOVABLE_DISK; devtype <= (int)NSMediaType.NS_STUB; devtype++)
                {
                    // The media is resolved by name and device location across types 0 to 12,
                    // stopping at the first match.
                    if (GetMediaInfo(ref mref, devtype, runningMediaName, runningDevLocation))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    Logger.Write("Unable to resolve the media prior to getting session for restore listing");
                    return;                 // abandon endeavor
                }

                // open store for this session
                GetSessionInfo(mref.hSDD, mref.id, sessionName, ref sref);
                // SelectSession stores the opened store in m_hStore, which the object search below
                // reads.
                if (!SelectSession(mref.hSDD, sref.id))
                {
                    Logger.Write("Error selecting session based on current selections. Will not be able to drill filelist for restore.");
                    return;
                }
            }

            SdsFind findHandle;
            // The find handle is allocated outside the try, so an allocation failure propagates to
            // the caller.
            nsc.pEngine.Sds_AllocateFind(out findHandle);

            // An exception anywhere in this block goes to the bare catch below, which ends the
            // listing silently and keeps the entries already added.
            try
            {
                string findResult;                              // find result (file name retrived in subsequent lines)
                DateTime tm;
                SdsId objId = new SdsId();
                SdsId parentId;
                NS_OBJECTINFO objRefs;

                // One trailing backslash is removed before searching, so "C:\" is looked up as
                // "C:".
                if (path.EndsWith(@"\")) path = path.Substring(0, path.Length - 1);

                // Lists the children of path inside the store selected earlier; objId is passed by
                // ref and starts as a new SdsId.
                nsc.pEngine.Sds_FindObjectFirst(findHandle, m_hStore, ref objId, path, out parentId, out objRefs);

                while (true)
                {
                    findResult = nsc.GetString(objRefs.name);
                    // An empty name marks the end of the listing and is the normal way out of the
                    // loop.
                    if (findResult.Length == 0) break;

                    // add this result to our result hash
                    string file;
                    // Child paths are joined with a single backslash: path "C:\Users" and name
                    // "Bob" give "C:\Users\Bob"; with an empty path the name alone is used.
                    if (path.EndsWith(@"\"))
                        file = path + findResult;
                    else if (path.Length > 0)
                        file = path + @"\" + findResult;
                    else file = findResult;

                    // Bare drive names get a backslash, so a top-level entry "D:" gets Name and
                    // Path "D:\", which this method trims back to "D:" when it is browsed next.
                    if (findResult.EndsWith(":")) findResult = findResult + @"\";
                    if (file.EndsWith(":")) file = file + @"\";

                    // A modify time of 0 is shown as DateTime.MinValue instead of being converted.
                    if (objRefs.modifyTime == 0)
                    {
                        tm = DateTime.MinValue;
                    }
                    else
                    {
                        tm = nsc.LongToDateTime(objRefs.modifyTime);
                    }

                    BackupSourceObjectType fileType;
                    // Containers become Folder entries with no size; everything else becomes a
                    // File carrying its byte size.
                    if (objRefs.isContainer == 1)
                    {
                        fileType = BackupSourceObjectType.Folder;
                        backupSourceObjects.Add(new BackupSourceObject() { Name = findResult, Path = file, Type = fileType, Modified = tm });
                    }
                    else
                    {
                        fileType = BackupSourceObjectType.File;
                        backupSourceObjects.Add(new BackupSourceObject() { Name = findResult, Path = file, Type = fileType, SizeInBytes = objRefs.size, Modified = tm });
                    }

                    // Each pass fetches the next object into objRefs, so results are appended to
                    // the caller's list in engine order.
                    nsc.pEngine.Sds_FindObjectNext(findHandle, out parentId, out objRefs);
                }

                // The find is closed and then released, in that order, after the normal empty-name
                // exit.
                nsc.pEngine.Sds_FindObjectClose(findHandle);
                nsc.pEngine.Sds_ReleaseFind(findHandle);

            }
            catch
            {
                                               // no more files
            }
        } // CallbackSupport.GetRestoreObjects

        /// <summary>
        /// Start a restore job.
        /// </summary>
        /// <param name="jobStatus">The job status is set to indicate the initial status of the start request.</param>
        /// <param name="restorePolicy">The restore policy.</param>
        public static void StartRestoreJob(ref StartJobStatus jobStatus, RestorePolicy restorePolicy)
        {
            // The status starts as UnspecifiedError, so every early return below except the busy
            // check reports that value.
            jobStatus = StartJobStatus.UnspecifiedError;

            NS_JOBSTATUS status = new NS_JOBSTATUS();
            // Any job state above 0 is treated as a job in progress, and nothing is built or
            // started.
            nsc.GetJobStatus(ref status);
            if (status.state > 0)
            {
                jobStatus = StartJobStatus.AgentBusy;
                return;
            }

            string scriptSpec = string.Empty;

            // find the top level values to use to open the store for selecting
            string rSession = restorePolicy.SessionName;
            // restorePolicy.Media must be non-null; its Media and DeviceLocation identify the
            // volume as in GetRestoreObjects.
            string rMedia = restorePolicy.Media.Media;
            string devLocation = restorePolicy.Media.DeviceLocation;

            bool found = false;
            MediaRefs mref = new MediaRefs();
            SessionRefs sref = new SessionRefs();

            // find media refs for this media object
            for (int devtype = (int)NSMediaType.NS_REMOVABLE_DISK; devtype <= (int)NSMediaType.NS_STUB; devtype++)
            {
                // Same first-match volume search as GetRestoreObjects, but this method neither
                // reads nor updates the running* fields and opens the session itself.
                if (GetMediaInfo(ref mref, devtype, rMedia, devLocation))
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                Logger.Write("Unable to resolve the media prior to getting session for restore listing");
                return;                 // abandon endeavor
            }

            // open store for this session
            GetSessionInfo(mref.hSDD, mref.id, rSession, ref sref);
            // SelectSession replaces m_hStore, so a browse begun earlier with GetRestoreObjects on
            // the same media will use this session's store on its next cached call.
            if (!SelectSession(mref.hSDD, sref.id))
            {
                Logger.Write("Error selecting session based on current selections. Will not be able to drill filelist for restore.");
                return;
            }

            // The saved script's path comes back in scriptSpec; false means BuildRestoreScript
            // logged an exception.
            if (!BuildRestoreScript(mref, sref, restorePolicy, ref scriptSpec))
            {
                Logger.Write("Will not be able to run the restore job because script build failed.");
                return;
            }

            RawCalls rc = new RawCalls();
            // The latest recorded entry is read before the start as a baseline for the wait loop
            // below.
            int beforeTopRecord = rc.GetLatestRecorded(true);
            try
            {
                NS_JOBINFO jinfo = new NS_JOBINFO();

                jinfo.removeOnComplete = 0;
                // The job info only names the script file, written into a 4096-unit buffer like
                // JobStart's script path.
                jinfo.scriptPath = new ushort[4096];
                nsc.PutString(scriptSpec, jinfo.scriptPath);

                // start restore job
                nsc.pEngine.Job_Start(ref jinfo);

                // set success here
                jobStatus = StartJobStatus.Success;

            }
            catch (Exception e)
            {
                jobStatus = StartJobStatus.UnspecifiedError;
                Logger.Write(string.Format("Error in StartRestoreJob : {0}", e.Message));
            }
            // Success so far means only that Job_Start returned without throwing; the wait below
            // can still downgrade it.
            if (jobStatus == StartJobStatus.Success)
            {
                // do a heuristic wait to see if the job will start, if it doesn't, set
                // the result status appropriately
                int beforeJobRecord;
                int testcount = 0;
                bool hadChange = false;
                // Polls up to 10 times with a 3-second sleep after each miss, about 30 seconds at
                // most; any change from the baseline counts as the job having started.
                while (testcount < 10)
                {
                    nsc.GetJobStatus(ref status);
                    // look for the latest recorded event to change
                    beforeJobRecord = rc.GetLatestRecorded(true);
                    if (beforeTopRecord != beforeJobRecord)
                    {
                        hadChange = true;
                        break;
                    }
                    testcount++;
                    System.Threading.Thread.Sleep(3000);
                }
                // With no change after all polls the caller gets UnspecifiedError, even though
                // Job_Start itself did not throw.
                if (!hadChange)
                {
                    jobStatus = StartJobStatus.UnspecifiedError;
                }
            }
        } // CallbackSupport.StartRestoreJob

        /// <summary>
        /// Build a restore script.
        /// </summary>
        /// <param name="mref">The media references.</param>
        /// <param name="sref">The session references.</param>
        /// <param name="restorePolicy">The restore policy.</param>
        /// <param name="scriptSpec">The script specification.</param>
        /// <returns></returns>
        private static bool BuildRestoreScript(MediaRefs mref, SessionRefs sref, RestorePolicy restorePolicy, ref string scriptSpec)
        {
            // Fills a BSettings object from the media, session and policy, writes the file
            // filters, and saves the script to the temp folder; any exception gives false.
            bool ok = true;
            try
            {
                BSettings sSettings = new BSettings();
                // The decrypted settings are assigned back onto restorePolicy, so the caller's
                // policy object holds decrypted values after this call.
                restorePolicy.Settings = nsc.DecryptPolicySettings(restorePolicy.Settings);

                SdsId mediaId = mref.id;
                SdsId sessId = sref.id;
                NS_MEDIAINFO di = mref.vi;
                NS_SESSIONINFO si = sref.si;

                // Media and session are recorded both by engine id and by name and logical id,
                // taken from the refs found by GetMediaInfo and GetSessionInfo.
                sSettings.Settings_SecretKey = restorePolicy.Settings.SecretKey;
                sSettings.Settings_MediaId = mediaId;
                sSettings.Settings_MediaName = nsc.GetString(di.mediaName);
                sSettings.Settings_MediaLogicalId = di.volID;
                sSettings.Settings_SessionId = sessId;
                sSettings.Settings_SessionName = nsc.GetString(si.BackupSetName);
                sSettings.Settings_SessionLogicalId = si.setID;

                sSettings.Settings_JobType = jobType.jt_restore;

                // Device fields are copied only when the media info marks its device valid;
                // otherwise they are set to empty strings and a new SdsId.
                if (di.bIsDeviceValid != 0)
                {
                    sSettings.Settings_DeviceClassId = nsc.GetString(di.deviceClassId);
                    sSettings.Settings_DeviceName = nsc.GetString(di.deviceName);
                    sSettings.Settings_DeviceUnit = nsc.GetString(di.deviceUnit);
                    sSettings.Settings_DeviceId = di.deviceId;
                }
                else
                {
                    sSettings.Settings_DeviceClassId = "";
                    sSettings.Settings_DeviceName = "";
                    sSettings.Settings_DeviceUnit = "";
                    sSettings.Settings_DeviceId = new SdsId();
                }

                if (restorePolicy.Selections != null)
                {
                    // A "-" selection deselects its path and "+" selects it, in list order; any
                    // other SelectionType is ignored, and a null list selects nothing.
                    foreach (BasePolicySelection item in restorePolicy.Selections)
                    {
                        if (item.SelectionType == "-") sSettings.Settings_Deselect(item.Path);
                        else if (item.SelectionType == "+") sSettings.Settings_Select(item.Path);
                    }
                }

                // RestoreACL true maps to SecurityMode.sm_restore and false to sm_nosecurity.
                sSettings.Settings_RestoreACL = restorePolicy.Settings.RestoreACL ? SecurityMode.sm_restore : SecurityMode.sm_nosecurity;
                sSettings.Settings_RestoreFileExist = restorePolicy.Settings.RestoreFileExist;
                sSettings.Settings_RestoreLocation = restorePolicy.Settings.RestoreLocation;
                sSettings.Settings_RestoreRedirect = restorePolicy.Settings.RestoreRedirect;
                sSettings.Settings_RestoreFinalize = restorePolicy.Settings.RestoreFinalize;

                sSettings.Settings_EmailLog = restorePolicy.Settings.EmailLog ? 1 : 0;
                sSettings.Settings_LogNotifyOpt = restorePolicy.Settings.LogNotifyOption;
                sSettings.Settings_LogWriteOpt = restorePolicy.Settings.LogWriteOption;
                sSettings.Settings_PrintLog = restorePolicy.Settings.PrintLog ? 1 : 0;

                sSettings.Settings_RestoreRunBefore = restorePolicy.Settings.RunBefore;
                sSettings.Settings_RestoreRunAfter = restorePolicy.Settings.RunAfter;

                // SECRETKEY
                sSettings.Settings_SecretKey = restorePolicy.Settings.SecretKey;

                // Virus Scanning
                sSettings.Settings_VirusEnabled = restorePolicy.Settings.VirusEnabled ? VirusMode.VM_ENABLED : VirusMode.VM_DISABLED;
                // IgnoreWarning maps to VA_DELETE; every other VirusInfectedFileAction value maps
                // to VA_STOP.
                sSettings.Settings_VirusAction = (restorePolicy.Settings.VirusAction == VirusInfectedFileAction.IgnoreWarning) ? VirusAction.VA_DELETE : VirusAction.VA_STOP;

                // Execute script
                sSettings.Settings_RunAsLoggedIn = restorePolicy.Settings.RunAsLoggedIn ? 1 : 0;
                sSettings.Settings_RunAsUser = restorePolicy.Settings.RunAsUser;
                sSettings.Settings_RunAsDomain = restorePolicy.Settings.RunAsDomain;
                sSettings.Settings_RunAsPassword = restorePolicy.Settings.RunAsPassword;

                // Email Settings
                sSettings.Settings_send_to = restorePolicy.Settings.EmailSendTo;
                sSettings.Settings_send_cc = restorePolicy.Settings.EmailSendCc;
                sSettings.Settings_SMTP_host = restorePolicy.Settings.EmailSMTPHost;
                sSettings.Settings_send_name = restorePolicy.Settings.EmailSendName;
                sSettings.Settings_send_from = restorePolicy.Settings.EmailSendFrom;

                // SMTP Authentication
                sSettings.Settings_iAuth = (restorePolicy.Settings.EmailSMTPAuthenticate.HasValue && restorePolicy.Settings.EmailSMTPAuthenticate.Value) ? 1 : 0;
                sSettings.Settings_username = restorePolicy.Settings.EmailSMTPUserName;
                sSettings.Settings_passwd = restorePolicy.Settings.EmailSMTPPassword;
                // Same defaults as TestEmailSettings: 1 retry, timeout 5 and port 25, with unset
                // authenticate and SSL flags giving 0.
                sSettings.Settings_iRetry = restorePolicy.Settings.EmailRetries.HasValue ? restorePolicy.Settings.EmailRetries.Value : 1;
                sSettings.Settings_iTimeInt = restorePolicy.Settings.EmailTimeout.HasValue ? restorePolicy.Settings.EmailTimeout.Value : 5;
                sSettings.Settings_iPort = restorePolicy.Settings.EmailSMTPPort.HasValue ? restorePolicy.Settings.EmailSMTPPort.Value : 25;
                sSettings.Settings_iUseSSL = (restorePolicy.Settings.EmailUseSsl.HasValue && restorePolicy.Settings.EmailUseSsl.Value) ? 1 : 0;

                // File Filters
                NS_FILTER exftr = new NS_FILTER();

                // Every filter flag starts at 0, so only the conditions present below are switched
                // on, each setting its Enable flag together with its value.
                exftr.ExcludeMaskEnable = exftr.IncludeMaskEnable = exftr.MaximumSizeEnable = exftr.MinimumSizeEnable = exftr.ExcludeAttributesEnable = 0;
                exftr.AccessDateMaximumEnable = exftr.AccessDateMinimumEnable = exftr.ModifyDateMaximumEnable = 0;
                exftr.ModifyDateMinimumEnable = exftr.CreateDateMaximumEnable = exftr.CreateDateMinimumEnable = 0;
                // Each mask buffer holds 512 ushort units.
                exftr.ExcludeMask = new ushort[512];
                exftr.IncludeMask = new ushort[512];

                // A null, empty or whitespace-only mask leaves its filter off; a non-blank mask is
                // stored untrimmed.
                if (restorePolicy.Settings.ExcludeMask != null && restorePolicy.Settings.ExcludeMask.Trim().Length > 0)
                {
                    exftr.ExcludeMaskEnable = 1;
                    nsc.PutString(restorePolicy.Settings.ExcludeMask, exftr.ExcludeMask);               // convert to unsigned short
                }
                if (restorePolicy.Settings.IncludeMask != null && restorePolicy.Settings.IncludeMask.Trim().Length > 0)
                {
                    exftr.IncludeMaskEnable = 1;
                    nsc.PutString(restorePolicy.Settings.IncludeMask, exftr.IncludeMask);               // convert to unsigned short
                }
                // A size bound is enabled only when it is set and above 0, so 0 means no limit.
                if (restorePolicy.Settings.FileSizeMax != null && restorePolicy.Settings.FileSizeMax > 0)
                {
                    exftr.MaximumSizeEnable = 1;
                    exftr.MaximumSize = restorePolicy.Settings.FileSizeMax.Value;
                }
                if (restorePolicy.Settings.FileSizeMin != null && restorePolicy.Settings.FileSizeMin > 0)
                {
                    exftr.MinimumSizeEnable = 1;
                    exftr.MinimumSize = restorePolicy.Settings.FileSizeMin.Value;
                }
                if (restorePolicy.Settings.ExcludeAttributes != null)
                {
                    // Example: excluding Hidden and System gives 2 + 4 = 6; with no matching flag
                    // attContrib stays 0 and the attribute filter stays off.
                    uint attContrib = 0;
                    // Bit values are 2=Hid 1=RO 4=Sys for attributes
                    if ((restorePolicy.Settings.ExcludeAttributes & ExcludeAttributes.Hidden) == ExcludeAttributes.Hidden)
                        attContrib += 2;
                    if ((restorePolicy.Settings.ExcludeAttributes & ExcludeAttributes.ReadOnly) == ExcludeAttributes.ReadOnly)
                        attContrib += 1;
                    if ((restorePolicy.Settings.ExcludeAttributes & ExcludeAttributes.System) == ExcludeAttributes.System)
                        attContrib += 4;
                    if (attContrib > 0)
                    {
                        exftr.ExcludeAttributesEnable = 1;
                        exftr.ExcludeAttributes = attContrib;
                    }
                }
                // Each date range maps End to the Maximum bound and Start to the Minimum bound,
                // converted by DateTimeToLong without the AdjustForDST step used for current
                // times.
                if (restorePolicy.Settings.DateAccessedEnd != null)
                {
                    exftr.AccessDateMaximumEnable = 1;
                    exftr.AccessDateMaximum = nsc.DateTimeToLong((DateTime)restorePolicy.Settings.DateAccessedEnd);
                }
                if (restorePolicy.Settings.DateAccessedStart != null)
                {
                    exftr.AccessDateMinimumEnable = 1;
                    exftr.AccessDateMinimum = nsc.DateTimeToLong((DateTime)restorePolicy.Settings.DateAccessedStart);
                }
                if (restorePolicy.Settings.DateCreatedEnd != null)
                {
                    exftr.CreateDateMaximumEnable = 1;
                    exftr.CreateDateMaximum = nsc.DateTimeToLong((DateTime)restorePolicy.Settings.DateCreatedEnd);
                }
                if (restorePolicy.Settings.DateCreatedStart != null)
                {
                    exftr.CreateDateMinimumEnable = 1;
                    exftr.CreateDateMinimum = nsc.DateTimeToLong((DateTime)restorePolicy.Settings.DateCreatedStart);
                }
                if (restorePolicy.Settings.DateModifiedEnd != null)
                {
                    exftr.ModifyDateMaximumEnable = 1;
                    exftr.ModifyDateMaximum = nsc.DateTimeToLong((DateTime)restorePolicy.Settings.DateModifiedEnd);
                }
                if (restorePolicy.Settings.DateModifiedStart != null)
                {
                    exftr.ModifyDateMinimumEnable = 1;
                    exftr.ModifyDateMinimum = nsc.DateTimeToLong((DateTime)restorePolicy.Settings.DateModifiedStart);
                }

                // The filter is written after all its fields are set and before the script is
                // saved.
                sSettings.Settings_WriteFilter(ref exftr);

                // save script file
                string savepath = System.IO.Path.GetTempPath();

                // GetTempPath ends with a directory separator, so appending the name gives a full
                // path; every restore uses this same file name, so each build overwrites the last
                // script.
                scriptSpec = savepath + @"cmcrestore.scp";
                sSettings.Settings_SaveScript(scriptSpec);

            }
            catch (Exception e)
            {
                // Only e.Message is logged, and scriptSpec keeps its earlier value if the failure
                // came before it was assigned.
                Logger.Write(string.Format("Error in BuildRestoreScript: {0}", e.Message));
                ok = false;
            }

            return ok;

        } // CallbackSupport.BuildRestoreScript

        /// <summary>
        /// Find a media based on the given type.
        /// </summary>
        /// <param name="devtype">The type.</param>
        /// <param name="rmList">The restore media list to add to.</param>
        /// <param name="NeedMediaList">Indicates whether to need a list.</param>
        /// <returns>Indicates whether found.</returns>
        private static bool FindMedia(int devtype, ref List<RestoreMedia> rmList, bool NeedMediaList)
        {
            SdsFind findHandle;
            SdsId next;
            Instance hSDD;
            NS_MEDIAINFO vi = new NS_MEDIAINFO();
            string medname;
            string vplausepath;
            bool found = false;
            // devtype is an NSMediaType value turned into a one-bit mask: NS_TAPE (2) becomes 1 <<
            // 2 = 4.
            int dvtype = (1 << devtype);

            try
            {
                // An allocation failure is rethrown to the caller unchanged.
                nsc.pEngine.Sds_AllocateFind(out findHandle);
            }
            catch
            {
                throw;
            }

            try
            {
                nsc.pEngine.Sds_FindMediaFirst(findHandle, dvtype, out hSDD, out next, out vi);
                if (vi.iMediaType == 0)             // no media found
                {
                    return false;
                }
                try
                {
                    // The loop has no normal exit: it ends by returning at the first named volume
                    // when no list is wanted, or when an engine call throws, which the catch below
                    // treats as the end of the listing.
                    while (true)
                    {
                        medname = nsc.GetString(vi.mediaName);
                        // Volumes with an empty name are skipped but still advance the search.
                        if (medname.Length > 0)
                        {
                            found = true;
                            // With NeedMediaList true every named volume becomes a Volume row
                            // whose DeviceLocation is the device unit text, which GetMediaInfo
                            // later uses to tell same-named volumes apart.
                            if (NeedMediaList)
                            {
                                RestoreMedia rngrid = new RestoreMedia();
                                vplausepath = nsc.GetString(vi.deviceUnit);

                                DateTime tm = nsc.LongToDateTime(vi.creationTime);
                                rngrid.Media = medname;
                                rngrid.Type = RestoreMediaType.Volume;
                                rngrid.CreatedOn = tm;
                                rngrid.TotalFiles = null;
                                rngrid.TotalBytes = null;
                                rngrid.DeviceLocation = vplausepath;

                                rmList.Add(rngrid);
                            }
                            else
                            {
                                // In probe mode the first named volume is enough, so the find is
                                // closed and released before returning true.
                                nsc.pEngine.Sds_FindMediaClose(findHandle);
                                nsc.pEngine.Sds_ReleaseFind(findHandle);
                                return true;
                            }
                        }
                        nsc.pEngine.Sds_FindMediaNext(findHandle, out hSDD, out next, out vi);
                    }
                }
                catch
                {
                    // Reached when the listing ends by exception; found then tells whether any
                    // named volume was seen.
                    nsc.pEngine.Sds_FindMediaClose(findHandle);
                }
            }
            catch
            {
                // Only an exception from Sds_FindMediaFirst reaches this release, since the inner
                // catch absorbs errors raised inside the loop.
                nsc.pEngine.Sds_ReleaseFind(findHandle);
            }
            return found;

        } // CallbackSupport.FindMedia

        /// <summary>
        /// Get the media info for a specific media based on a type.
        /// </summary>
        /// <param name="medref">The media references.</param>
        /// <param name="devtype">The device type.</param>
        /// <param name="medName">The media name.</param>
        /// <param name="devLocation">The device location.</param>
        /// <returns>Indicates whether found.</returns>
        private static bool GetMediaInfo(ref MediaRefs medref, int devtype, string medName, string devLocation)
        {
            // Looks for a volume of one NSMediaType whose name equals medName and whose device
            // unit equals devLocation; an empty devLocation accepts any unit.
            SdsFind findHandle;
            SdsId next;
            Instance hSDD;
            NS_MEDIAINFO vi = new NS_MEDIAINFO();
            string medname;
            string vplausepath;
            bool found = false;
            // Same one-bit type mask as FindMedia.
            int dvtype = (1 << devtype);

            try
            {
                nsc.pEngine.Sds_AllocateFind(out findHandle);
            }
            catch
            {
                throw;
            }

            try
            {
                nsc.pEngine.Sds_FindMediaFirst(findHandle, dvtype, out hSDD, out next, out vi);
                if (vi.iMediaType == 0)             // no media found
                {
                    return false;
                }
                try
                {
                    while (true)
                    {
                        medname = nsc.GetString(vi.mediaName);
                        vplausepath = nsc.GetString(vi.deviceUnit);

                        if (medname == medName)
                        {
                            // devLocation must be non-null, because its Length is read whenever
                            // the unit text differs.
                            if (vplausepath == devLocation || devLocation.Length == 0)
                            {
                                // On a match the store instance, media info and media id go into
                                // medref; callers use hSDD and id to find sessions, and
                                // BuildRestoreScript reads vi.
                                medref.hSDD = hSDD;
                                medref.vi = vi;
                                medref.id = next;

                                nsc.pEngine.Sds_FindMediaClose(findHandle);
                                nsc.pEngine.Sds_ReleaseFind(findHandle);
                                return true;
                            }
                        }

                        // Non-matching volumes only advance the search; both comparisons are exact
                        // and case-sensitive.
                        nsc.pEngine.Sds_FindMediaNext(findHandle, out hSDD, out next, out vi);
                    }
                }
                catch
                {
                    nsc.pEngine.Sds_FindMediaClose(findHandle);
                }
            }
            catch
            {
                nsc.pEngine.Sds_ReleaseFind(findHandle);
            }
            // found is never set to true here, so a search that ends without a return inside the
            // loop gives false.
            return found;
        } // CallbackSupport.GetMediaInfo

        /// <summary>
        /// Find all sessions for a given media object.
        /// </summary>
        /// <param name="rmList">The restore media list to add to.</param>
        /// <param name="hSDD">The data store reference.</param>
        /// <param name="mediaId">The media id.</param>
        private static void FindSessions(ref List<RestoreMedia> rmList, Instance hSDD, SdsId mediaId)
        {
            try
            {
                SdsFind findHandle;
                // The outer catch only rethrows, so an allocation failure reaches the caller,
                // while later find errors are absorbed by the inner catches.
                nsc.pEngine.Sds_AllocateFind(out findHandle);
                try
                {
                    SdsId resultId;
                    NS_SESSIONINFO ssrt;
                    // Sessions of the volume given by hSDD and mediaId are walked in engine order.
                    nsc.pEngine.Sds_FindSessionFirst(findHandle, hSDD, ref mediaId, out resultId, out ssrt, 0);
                    try
                    {
                        while (true)
                        {
                            string sname = nsc.GetString(ssrt.BackupSetName);
                            // Only sessions with a non-empty name become BackupSet rows, carrying
                            // creation time and file and byte totals, with DeviceLocation left
                            // empty.
                            if (sname.Length > 0)
                            {
                                RestoreMedia rngrid = new RestoreMedia();
                                DateTime tm = nsc.LongToDateTime(ssrt.creationTime);
                                rngrid.Media = sname;
                                rngrid.Type = RestoreMediaType.BackupSet;
                                rngrid.CreatedOn = tm;
                                rngrid.TotalFiles = ssrt.iTotalFiles;
                                rngrid.TotalBytes = ssrt.iTotalBytes;
                                rngrid.DeviceLocation = string.Empty;
                                // IsProtected mirrors bEncrypted: 0 gives false and any other
                                // value true.
                                if (ssrt.bEncrypted == 0)
                                {
                                    rngrid.IsProtected = false;
                                }
                                else
                                {
                                    rngrid.IsProtected = true;
                                }

                                rmList.Add(rngrid);

                            }

                            // The walk stops after an empty name or a volID of 0; a named session
                            // with volID 0 is still added before the stop.
                            if ((sname.Length == 0) || (ssrt.volID == 0))
                            {
                                nsc.pEngine.Sds_FindSessionClose(findHandle);
                                break;
                            }

                            nsc.pEngine.Sds_FindSessionNext(findHandle, out resultId, out ssrt, 0);
                        }
                    }
                    catch
                    {
                        // An exception during the walk closes the find and ends the listing
                        // quietly, keeping rows already added.
                        nsc.pEngine.Sds_FindSessionClose(findHandle);
                    }
                }
                catch
                {
                    // Only a failure of Sds_FindSessionFirst reaches this release.
                    nsc.pEngine.Sds_ReleaseFind(findHandle);
                }

            }
            catch
            {
                throw;
            }

        } // CallbackSupport.FindSessions

        /// <summary>
        /// Get the session information.
        /// </summary>
        /// <param name="hSDD">The data store reference.</param>
        /// <param name="mediaId">The media id.</param>
        /// <param name="sessionName">The session name.</param>
        /// <param name="sr">The session reference.</param>
        private static void GetSessionInfo(Instance hSDD, SdsId mediaId, string sessionName, ref SessionRefs sr)
        {
            try
            {
                SdsFind findHandle;
                nsc.pEngine.Sds_AllocateFind(out findHandle);
                try
                {
                    SdsId resultId;
                    NS_SESSIONINFO ssrt;
                    nsc.pEngine.Sds_FindSessionFirst(findHandle, hSDD, ref mediaId, out resultId, out ssrt, 0);
                    try
                    {
                        while (true)
                        {
                            string sname = nsc.GetString(ssrt.BackupSetName);
                            // Every session with the requested name overwrites sr, so if several
                            // share the name the last one reached before the stop wins.
                            if (sname.Length > 0 && sessionName == sname)
                            {
                                // sr.hSDD keeps the volume's store instance, and SelectSession is
                                // later called with it and sr.id.
                                sr.hSDD = hSDD;
                                sr.si = ssrt;
                                sr.id = resultId;

                            }
                            // Same stop rule as FindSessions: an empty name or a volID of 0.
                            if ((sname.Length == 0) || (ssrt.volID == 0))
                            {
                                nsc.pEngine.Sds_FindSessionClose(findHandle);
                                break;
                            }

                            nsc.pEngine.Sds_FindSessionNext(findHandle, out resultId, out ssrt, 0);
                        }
                    }
                    catch
                    {
                        nsc.pEngine.Sds_FindSessionClose(findHandle);
                    }
                }
                catch
                {
                    nsc.pEngine.Sds_ReleaseFind(findHandle);
                }

            }
            catch
            {
                throw;
            }

        } // CallbackSupport.GetSessionInfo

        /// <summary>
        /// Select a session reference and gets a store reference from it.
        /// </summary>
        /// <param name="hSDD">The data store reference.</param>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Whether successful.</returns>
        private static bool SelectSession(Instance hSDD, SdsId sessionId)
        {
            // rtrn is not changed, so the result is true unless Sds_OpenStore throws.
            bool rtrn = true;
            // had to use top level hSDD, child is same, but can't get subhandle from OpenStore
            try
            {
                // The store is opened in read-all mode and its handle written into the static
                // m_hStore, replacing any store opened by an earlier call.
                nsc.pEngine.Sds_OpenStore(hSDD, ref sessionId, StoreMode.SSM_READ_ALL, out m_hStore, 0, 0);
            }
            catch
            {
                Logger.Write("Failed to open the Store, cannot display files.");
                return false;
            }
            return rtrn;

        } // CallbackSupport.SelectSession

        /// <summary>
        /// Represents a media type.
        /// </summary>
        private enum NSMediaType
        {
            /// <summary>
            /// Values run implicitly from 0 (NS_REMOVABLE_DISK) to 13 (NS_SYNTHETIC_RESTORE); the
            /// searches here cover 0 through NS_STUB (12) and use 1 &lt;&lt; value as the type
            /// mask, so reordering members changes which engine types are matched.
            /// </summary>
            NS_REMOVABLE_DISK,
            NS_FIXED_DISK,
            NS_TAPE,
            NS_CHANGER,
            NS_CD,
            NS_NETWORK_DISK,
            NS_DVD,
            NS_CDDVD,
            NS_SYNC_DISK,
            NS_NETWORK_PATH,
            NS_NNWEB,
            NS_GRID,
            NS_STUB,
            NS_SYNTHETIC_RESTORE
        }

        /// <summary>
        /// Represents the different scheduling modes.
        /// </summary>
        private enum SchInfo
        {
            /// <summary>
            /// JobStart uses SM_RUN_ONCE, whose implicit value is 1.
            /// </summary>
            SM_RUN_NOW,
            SM_RUN_ONCE,
            SM_RUN_MINUTE,
            SM_RUN_HOURLY,
            SM_RUN_DAILY,
            SM_RUN_WEEKLY,
            SM_RUN_MONTHLY
        }

        /// <summary>
        /// Represents the various types of stop modes.
        /// </summary>
        private enum StopMode
        {
            /// <summary>
            /// Values are explicit; JobStop passes 5, the value of NS_STOP_IMMEDIATELY, as a
            /// literal.
            /// </summary>
            NS_STOP_AFTER_CURRENT_FILE = 1,
            NS_SUSPEND = 3,
            NS_RESUME = 4,
            NS_STOP_IMMEDIATELY = 5
        }

        // names of media categories for user
        private static string[] NSCatName = new string[7] {"Removable Disk Backup", "Disk Backups", "CD/DVD Backups", 
                                                            "Tape Backups", "Network Backups", "xSP Accounts", 
                                                            "Internet Data" };

        /// <summary>
        /// The running* fields start empty and are set together whenever GetRestoreObjects reopens
        /// a store; its cache check compares the name and device location.
        /// </summary>
        private static string runningMediaName = string.Empty;
        private static string runningDevLocation = string.Empty;
        private static string runningSecretKey = string.Empty;

    }
}
