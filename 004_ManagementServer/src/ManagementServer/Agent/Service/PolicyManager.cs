/*
 * Keeps a local XML record of backup policies and turns a BackupPolicy into a backup script and
 * schedule on the client engine, and back again. The XML methods load cmcPolicies.xml on every
 * call and rewrite it after each change. The file path is resolved once into a static cache shared
 * by all instances. InitXml should run first so that the root, basicinit and Policies elements
 * exist. The client methods write a script named \cmc\<PolicyName>.nbk through a settings object,
 * then add or modify a schedule of the same name that points at it, and later find schedules again
 * by scanning the engine's schedule slots by name. ActivatePolicy runs the reverse path, reading
 * an existing client schedule, its script and its filter into a BackupPolicy, and PurgePolicy
 * removes those originals afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Configuration;
using BackupClientEngineControlLib;
using ManagementServer.Agent.Service.AgentService;
using ManagementServer.Common;
using Encryption;
using System.Xml.Linq;

namespace ManagementServer.Agent.Service
{

    /// <summary>
    /// Implements Client.IPolicyManager and holds no per-instance state beyond the three injected
    /// services, so all policy data lives either in the XML file or in the client engine.
    /// </summary>
    public class PolicyManager : Client.IPolicyManager
    {
        /// <summary>
        /// Receives every exception detail as an Information entry; no other log level is used
        /// anywhere in this class.
        /// </summary>
        private readonly ALVONO.ILogger logger;
        /// <summary>
        /// Instance helper used to write custom selection pools into the settings object and to
        /// attach an environment variable table to a saved script; the string and date conversions
        /// are static calls on ALVONO.BackupClientService.
        /// </summary>
        private readonly ALVONO.IBackupClientService backupClientService;
        /// <summary>
        /// Create is called anew for each engine operation, including once per slot inside the
        /// 100-slot schedule scans, so no engine object is kept between calls.
        /// </summary>
        private readonly ALVONO.IControlFactory backupEngineFactory;

        /// <summary>
        /// Stores the collaborators as given; nothing is checked here, so a null argument only
        /// fails at its first use.
        /// </summary>
        public PolicyManager(ALVONO.ILogger logger, ALVONO.IBackupClientService backupClientService, ALVONO.IControlFactory backupEngineFactory)
        {
            this.logger = logger;
            this.backupClientService = backupClientService;
            this.backupEngineFactory = backupEngineFactory;
        }

        #region Private Static Vars
        /// <summary>
        /// Static cache for the resolved policy file path; once set it is reused by every instance
        /// for the life of the process, so a later change to the app setting has no effect.
        /// </summary>
        private static string _xmlFilename=null;
        /// <summary>
        /// Resolves the path lazily on first read: the directory comes from the app setting when
        /// that is non-empty, otherwise from the folder holding the executing assembly, and the
        /// file name is always cmcPolicies.xml.
        /// </summary>
        private static string xmlFilename
        {
            get
            {
                if (_xmlFilename == null)
                {
                    // The setting is treated as a file path and only its directory part is kept,
                    // so C:\Svc\Agent.exe.config yields C:\Svc\cmcPolicies.xml, while a bare
                    // folder such as C:\Svc without a trailing backslash resolves to its parent,
                    // C:\.
                    string configFile = ConfigurationManager.AppSettings["ManagementServer.Agent.Service.exe.config"];
                    String xmlPath = null;
                    if (String.IsNullOrEmpty(configFile))
                    {
                        xmlPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    }
                    else
                    {
                        xmlPath = Path.GetDirectoryName(configFile);
                    }

                    _xmlFilename = Path.Combine(xmlPath,@"cmcPolicies.xml");
                }
                return _xmlFilename;
            }
        }
        #endregion

        #region Public Members
        /// <summary>
        /// Returns true when a usable policy file exists or a fresh one was written. A file counts
        /// as usable only when it parses and its root has a basicinit child whose text is exactly
        /// verified; a parse error or a missing basicinit element throws inside the try, is logged,
        /// and falls through to re-creation.
        /// </summary>
        public bool InitXml()
        {
            bool validXmlFile = false;
            bool noFile = false;
            string tmpString = string.Empty;
            try
            {
                if (File.Exists(xmlFilename))
                {
                    // Set as soon as the file is found and before it is parsed, so a file that
                    // exists but fails to load is still deleted below.
                    noFile = true;
                    var xdoc = XElement.Load(xmlFilename);

                    tmpString = xdoc.Element("basicinit").Value;
                    if (tmpString == "verified")
                    {
                        validXmlFile = true;
                    }
                }
            }
            catch (Exception e)
            {
                logger.Information(string.Format("Exception in InitXml: {0}", e.ToString()));
            }

            if (!validXmlFile) // invalid/missing XmlFile - delete/re-create
            {
                if (noFile)
                {
                    // Deleting discards every policy recorded in the rejected file; CreateXml then
                    // starts over with an empty Policies element.
                    File.Delete(xmlFilename);
                }
                // If creation also fails the method returns false, and later loads of the missing
                // file will throw.
                validXmlFile = CreateXml();
            } 
            return validXmlFile;
        }
        /// <summary>
        /// Writes a new document holding a declaration, a comment and a root with basicinit set to
        /// verified and an empty Policies element, and replaces any file already at the path.
        /// Failures are logged and reported as false rather than thrown.
        /// </summary>
        private bool CreateXml()
        {
            bool createOk = true;
            try
            {
                var xdoc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), new XComment("Policy Tracker for AlsaNix Central Management Console (CMC)"), new XElement("root", new XElement("basicinit", "verified"), new XElement("Policies")));
                xdoc.Save(xmlFilename);
            }
            catch (Exception e)
            {
                logger.Information(string.Format("Exception in CreateXml: {0}", e.ToString()));
                createOk = false;
            }
            return createOk;
        }

        /// <summary>
        /// Reads only a summary of each stored policy: its ID attribute, its LastModified text and
        /// its PolicyName. ModDate is the raw text that AddPolicy wrote with ToString, not a parsed
        /// date. Any failure is logged and rethrown, so the caller gets either the full list or an
        /// exception.
        /// </summary>
        public List<PolicyState> GetPolicyStateList()
        {
            List<PolicyState> policyStateList = new List<PolicyState>();
            try
            {
                // XElement.Load returns the root element, so Element("Policies") looks among the
                // root's direct children.
                var xdoc = XElement.Load(xmlFilename);
                XElement policies = xdoc.Element("Policies");
                IEnumerable<XElement> results = from item in policies.Elements("Policy") select item;
                foreach (XElement o in results)
                {
                    XElement basicData = o.Element("BasicData");
                    var ps = new PolicyState();
                    // The explicit conversion throws when the attribute is missing or is not a
                    // valid integer, and that aborts the whole listing.
                    ps.Id = (Int64)o.Attribute("ID");
                    ps.ModDate = basicData.Element("LastModified").Value;
                    ps.PolicyName = basicData.Element("PolicyName").Value;
                    policyStateList.Add(ps);
                }
            }
            catch (Exception e)
            {
                logger.Information(string.Format("Exception in GetPolicyStateList: {0}", e.ToString()));
                throw;
            }
            return policyStateList;
        }
        /// <summary>
        /// Appends a full copy of the policy under Policies and saves. No check is made for an
        /// existing entry with the same ID, so two calls leave two Policy elements with that ID;
        /// UpdatePolicy deletes first to avoid this, and DeletePolicy removes every copy. The
        /// method returns true or rethrows after logging.
        /// </summary>
        public bool AddPolicy(BackupPolicy bp)
        {
            bool addOk = true;
            try
            {
                var xdoc = XElement.Load(xmlFilename);
                XElement policies = xdoc.Element("Policies");
                // The ID attribute is the key that DeletePolicy matches as text and that
                // GetPolicyStateList converts back to a 64-bit integer.
                var policy = new XElement("Policy",
                                        new XAttribute("ID", bp.BasicData.PolicyId));
                var basicData = new XElement("BasicData",
                                        new XElement("PolicyName", bp.BasicData.PolicyName),
                                        new XElement("PolicyDescription", bp.BasicData.PolicyDescription),
                                        new XElement("CreationDate", bp.BasicData.CreationDate.ToString()),
                                        new XElement("LastModified", bp.BasicData.LastModified.ToString())
                                        );
                var device = new XElement("Device",
                                        new XElement("DevicePath", bp.Device.DevicePath),
                                        new XElement("MediaName", bp.Device.MediaName),
                                        new XElement("SessionName", bp.Device.SessionName)
                                        );
                // Selection items are numbered from 0 in list order; the counter is reset before
                // the custom selections so each section numbers its own items.
                int itemIndex = 0;
                var selections = new XElement("Selections");
                foreach (BackupPolicySelection sel in bp.Selections)
                {
                    var selection = new XElement("Selection",
                                            new XAttribute("item", itemIndex++),
                                            new XElement("SelectionType", sel.SelectionType),
                                            new XElement("Path", sel.Path)
                                            );
                    selections.Add(selection);
                }
                var customSelections = new XElement("CustomSelections");
                // Custom selection paths are fetched from the agent service by CustomSelectionId
                // at save time, so the file holds the paths as they were then; an empty
                // CustomSelections element is written when the policy has no custom selection.
                if (bp.CustomSelection != null)
                {
                    var agentClient = Client.AgentServiceClientSingleton.Instance.Create();
                    var csm = agentClient.GetCustomSelectionPaths(bp.CustomSelection.CustomSelectionId).ToList();
                    itemIndex = 0;
                    foreach (var csp in csm)
                    {
                        var selection = new XElement("Selection",
                                                new XAttribute("item", itemIndex++),
                                                new XElement("SelectionType", csp.SelectionType),
                                                new XElement("Path", csp.SelectionPath)
                                                );
                        customSelections.Add(selection);
                    }
                }

                // Nullable values without a value serialize as empty elements, because DateTime?
                // ToString returns an empty string and null content adds nothing, so an unset
                // limit and an empty string look the same in the file.
                var settings = new XElement("Settings",
                                        new XElement("IncludeMask", bp.Settings.IncludeMask),
                                        new XElement("ExcludeMask", bp.Settings.ExcludeMask),
                                        new XElement("DateCreatedStart", bp.Settings.DateCreatedStart.ToString()),
                                        new XElement("DateCreatedEnd", bp.Settings.DateCreatedEnd.ToString()),
                                        new XElement("DateModifiedStart", bp.Settings.DateModifiedStart.ToString()),
                                        new XElement("DateModifiedEnd", bp.Settings.DateModifiedEnd.ToString()),
                                        new XElement("DateAccessedStart", bp.Settings.DateAccessedStart.ToString()),
                                        new XElement("DateAccessedEnd", bp.Settings.DateAccessedEnd.ToString()),
                                        new XElement("FileSizeMin", bp.Settings.FileSizeMin),
                                        new XElement("FileSizeMax", bp.Settings.FileSizeMax),
                                        new XElement("ExcludeAttributes", bp.Settings.ExcludeAttributes),
                                        new XElement("BackupDeviceDLMEnable", bp.Settings.BackupDeviceDLMEnable),
                                        new XElement("IsDrSet", bp.Settings.IsDrSet),
                                        new XElement("BackupForceDatabaseFull", bp.Settings.BackupForceDatabaseFull),
                                        new XElement("BackupEnableVSS", bp.Settings.BackupEnableVSS),
                                        new XElement("BackupACL", bp.Settings.BackupACL),
                                        new XElement("BackupVerify", bp.Settings.BackupVerify),
                                        new XElement("BackupEncryptFiles", bp.Settings.BackupEncryptFiles),
                                        new XElement("BackupCompressFiles", bp.Settings.BackupCompressFiles),
                                        new XElement("BackupEjectMedia", bp.Settings.BackupEjectMedia),
                                        new XElement("BackupWriteMode", bp.Settings.BackupWriteMode),
                                        new XElement("BackupType", bp.Settings.BackupType),
                                        new XElement("ChunkSize", bp.Settings.ChunkSize),
                                        new XElement("LogWriteOption", bp.Settings.LogWriteOption),
                                        new XElement("LogNotifyOption", bp.Settings.LogNotifyOption),
                                        new XElement("PrintLog", bp.Settings.PrintLog),
                                        new XElement("EmailLog", bp.Settings.EmailLog),
                                        new XElement("EmailLogAttachment", bp.Settings.EmailLogAttachment),
                                        new XElement("EmailSendTo", bp.Settings.EmailSendTo),
                                        new XElement("EmailSendCc", bp.Settings.EmailSendCc),
                                        new XElement("EmailSendName", bp.Settings.EmailSendName),
                                        new XElement("EmailSendFrom", bp.Settings.EmailSendFrom),
                                        new XElement("EmailSMTPHost", bp.Settings.EmailSMTPHost),
                                        new XElement("EmailSMTPPort", bp.Settings.EmailSMTPPort),
                                        new XElement("EmailSMTPAuthenticate", bp.Settings.EmailSMTPAuthenticate),
                                        new XElement("EmailSMTPUserName", bp.Settings.EmailSMTPUserName),
                                        new XElement("EmailSMTPPassword", bp.Settings.EmailSMTPPassword),
                                        new XElement("EmailUseSsl", bp.Settings.EmailUseSsl),
                                        new XElement("EmailRetries", bp.Settings.EmailRetries),
                                        new XElement("EmailTimeout", bp.Settings.EmailTimeout),
                                        new XElement("SecretKey", bp.Settings.SecretKey),
                                        new XElement("RunAsLoggedIn", bp.Settings.RunAsLoggedIn),
                                        new XElement("RunAsDomain", bp.Settings.RunAsDomain),
                                        new XElement("RunAsUser", bp.Settings.RunAsUser),
                                        new XElement("RunAsPassword", bp.Settings.RunAsPassword),
                                        new XElement("RunBefore", bp.Settings.RunBefore),
                                        new XElement("RunAfter", bp.Settings.RunAfter),
                                        new XElement("VirusEnabled", bp.Settings.VirusEnabled),
                                        new XElement("VirusAction", bp.Settings.VirusAction)
                                        );
                // Schedule fields are stored as supplied; unlike CreateScheduleFromPolicy, no
                // default of 1 is substituted here for missing intervals.
                var schedule = new XElement("Schedule",
                                        new XElement("ScheduleType", bp.Schedule.ScheduleType),
                                        new XElement("Randomize", bp.Schedule.Randomize),
                                        new XElement("FirstRunDateTime", bp.Schedule.FirstRunDateTime.ToString()),
                                        new XElement("IntervalSeconds", bp.Schedule.IntervalSeconds),
                                        new XElement("IntervalMinutes", bp.Schedule.IntervalMinutes),
                                        new XElement("IntervalHours", bp.Schedule.IntervalHours),
                                        new XElement("IntervalDays", bp.Schedule.IntervalDays),
                                        new XElement("IntervalWeeks", bp.Schedule.IntervalWeeks),
                                        new XElement("IntervalMonths", bp.Schedule.IntervalMonths),
                                        new XElement("RandomizeRangeMinutes", bp.Schedule.RandomizeRangeMinutes),
                                        new XElement("DayOfMonth", bp.Schedule.DayOfMonth),
                                        new XElement("DaysOfWeek", bp.Schedule.DaysOfWeek)
                    );
                policy.Add(basicData);
                policy.Add(device);
                policy.Add(selections);
                policy.Add(customSelections);
                policy.Add(settings);
                policy.Add(schedule);
                // The policy element is attached only after all sections are built, so an
                // exception while building, such as one from the agent service call, leaves the
                // file untouched.
                policies.Add(policy);
                // Save rewrites the whole file from the tree loaded at the start of this call, so
                // changes made by another caller between that load and this save are overwritten.
                xdoc.Save(xmlFilename);
            }
            catch (Exception e)
            {
                logger.Information(string.Format("Exception in AddPolicy: {0}", e.ToString()));
                throw;
            }
            return addOk;
        }
        /// <summary>
        /// Runs DeletePolicy and then AddPolicy, and each of them loads and saves the file on its
        /// own. If AddPolicy throws, the delete has already been saved, so the file no longer holds
        /// this ID.
        /// </summary>
        public bool UpdatePolicy(BackupPolicy bp)
        {
            bool updateOk = true;
            try
            {
                DeletePolicy(bp.BasicData.PolicyId);
                AddPolicy(bp);
            }
            catch (Exception e)
            {
                logger.Information(string.Format("Exception in UpdatePolicy: {0}", e.ToString()));
                throw;
            }
            return updateOk;
        }
        /// <summary>
        /// Removes every Policy element whose ID attribute text equals PolicyId.ToString(), so an
        /// ID stored as 007 would not match 7. The file is saved even when nothing matched. A
        /// Policy element without an ID attribute makes the query throw, which is logged and
        /// rethrown.
        /// </summary>
        public bool DeletePolicy(long PolicyId)
        {
            bool deleteOk = true;
            try
            {
                var xdoc = XElement.Load(xmlFilename);
                XElement policies = xdoc.Element("Policies");
                string sValue = PolicyId.ToString();
                IEnumerable<XElement> results = from item in policies.Elements("Policy") where item.Attribute("ID").Value == sValue select item;
                // ToList collects the matches first, because removing nodes while the lazy query
                // is still walking the sibling list can cut that walk short.
                foreach (XElement o in results.ToList())
                {
                    o.Remove();
                }
                xdoc.Save(xmlFilename);

            }
            catch (Exception e)
            {
                logger.Information(string.Format("Exception in DeletePolicy: {0}", e.ToString()));
                throw;
            }
            return deleteOk;
        }
        /// <summary>
        /// Writes the script first and then, unless ScheduleType is None, the schedule, since the
        /// schedule points at the script path. With None the policy gets a script and no schedule,
        /// and any existing schedule of that name is left as it was.
        /// </summary>
        public void AddPolicyToClient(BackupPolicy bp)
        {
            try
            {
                CreateScriptFromPolicy(bp);
                if (bp.Schedule.ScheduleType != ScheduleType.None)
                {
                    CreateScheduleFromPolicy(bp);
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Removes the script at \cmc\&lt;policyName&gt;.nbk and then the schedule with that name;
        /// if removing the script throws, the schedule is not attempted.
        /// </summary>
        public void DeletePolicyFromClient(string policyName)
        {
            try
            {
                DeleteScriptFromClient(policyName, false);
                DeleteScheduleFromClient(policyName);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// With asFullyQualified true, policyName is used as the script path exactly as given
        /// (PurgePolicy passes a path read from a schedule); otherwise the name is wrapped into the
        /// \cmc\ path that CreateScriptFromPolicy writes. Every branch uses the backup job type.
        /// </summary>
        public void DeleteScriptFromClient(string policyName, bool asFullyQualified)
        {
            try
            {
                string sPath;
                BackupClientEngineControlLib.JobType jType=BackupClientEngineControlLib.JobType.JOB_BACKUP;
                if (asFullyQualified)
                {
                    jType = BackupClientEngineControlLib.JobType.JOB_BACKUP;
                    sPath = policyName;
                }
                else
                {
                    jType=BackupClientEngineControlLib.JobType.JOB_BACKUP;
                    sPath = "\\cmc\\" + policyName + ".nbk";
                }
                backupEngineFactory.Create().cmc_DeleteScript(sPath, jType);
            }
            catch (Exception e)
            {
                logger.Information(string.Format("Exception in DeleteScriptFromClient: {0}", e.ToString()));
                throw;
            }
        }
        /// <summary>
        /// LookupSchedule returns 0 both for a name that is not found and for a failed scan; in
        /// either case nothing is deleted and no error is raised.
        /// </summary>
        public void DeleteScheduleFromClient(string policyName)
        {
            try
            {
                int sId = 0;
                if ((sId = LookupSchedule(policyName)) != 0)
                {
                    backupEngineFactory.Create().Sch_Delete(sId);
                }
            }
            catch (Exception e)
            {
                logger.Information(string.Format("Exception in DeleteScheduleFromClient: {0}", e.ToString()));
                throw;
            }
        }

        /// <summary>
        /// Builds a backup script for the policy in a fresh settings object and saves it as
        /// \cmc\&lt;PolicyName&gt;.nbk. The order is: decrypt the settings, resolve the device, add
        /// selections and custom pools, copy the scalar settings, build and write the filter, save,
        /// and finally attach any environment variable table to the saved path. A device that
        /// cannot be resolved raises UnknownDeviceException; all errors are logged and rethrown.
        /// </summary>
        public void CreateScriptFromPolicy(BackupPolicy bp) 
        {
            try
            {
                BSettings bSettingsClient = new BSettingsClass();
                // Collects the pool entries passed to WriteCustomSelections: a * plus path entry
                // for a symbolic device with a variable path, and a type plus path entry for each
                // custom selection path.
                List<string> mediaPools = new List<string>();
                // Filled by WriteCustomSelections through its ref parameter; a non-empty list
                // triggers PutEnvVarTable after the script is saved.
                var scriptEnvVarDups = new List<string>();
                string policyName = bp.BasicData.PolicyName;
                logger.Information("CreateScriptFromPolicy for: "+policyName);
                string scriptPath = @"\cmc\" + policyName + ".nbk";
                // The policy's Settings reference is replaced by the decrypted result, so the
                // caller's BackupPolicy holds those settings after this call, and the passwords
                // and secret key written to the script come from them.
                bp.Settings = Client.CallbackSupport.DecryptPolicySettings(bp.Settings);
                bSettingsClient.Settings_JobType = BackupClientEngineControlLib.JobType.JOB_BACKUP;
                string tmpPath = "";
                // A path starting with [ is a device symbol such as [DISK] or [TAPE], which is
                // resolved by device class id rather than by matching a path.
                if (bp.Device.DevicePath.StartsWith("["))
                {
                    //Deal with using the NEW {[DISK]} syntax
                    bSettingsClient.Settings_MediaName = (string.IsNullOrEmpty(bp.Device.MediaName)? bp.Device.SessionName : bp.Device.MediaName);
                    bSettingsClient.Settings_SessionName = bp.Device.SessionName;
                    // tmpPath is set only when the symbol carries a <...> part after the closing
                    // bracket; for [DISK]<D:\Pool> it becomes <D:\Pool>.
                    if (!FillDeviceParamsFromSymbol(ref bSettingsClient, bp.Device.DevicePath, ref tmpPath))
                    {
                        throw new UnknownDeviceException("Unknown Device Classification");
                    }
                    // Without a variable part, the device name found by the symbol lookup doubles
                    // as the device unit; with one, that text becomes the unit and is also
                    // registered as a pool entry prefixed with *, as in *<D:\Pool>.
                    if (String.IsNullOrEmpty(tmpPath))
                    {
                        bSettingsClient.Settings_DeviceUnit = bSettingsClient.Settings_DeviceName;
                    }
                    else
                    {
                        //using large device name with med pool like:  D:\VTL\G1\Drive_4\23
                        bSettingsClient.Settings_DeviceUnit = tmpPath;
                        mediaPools.Add("*" + tmpPath);
                    }

                }
                else
                {
                    //If Media Name is a zero length string, but is a tape or removable disk
                    //treat the Media Name as Session Name
                    if (bp.Device.MediaName.Length == 0)
                    {
                        bSettingsClient.Settings_MediaName = bp.Device.SessionName;

                    }
                    else
                    {
                        bSettingsClient.Settings_MediaName = bp.Device.MediaName;
                    }
                    bSettingsClient.Settings_SessionName = bp.Device.SessionName;
                    // See if the last directory will match the end of the media name
                    // If it does, use the parent directory for Device Path
                    string devicePath = bp.Device.DevicePath;
                    // Requires a device path of at least two characters, since index 1 is read
                    // directly; a drive letter is upper-cased, turning c:\bk into C:\bk.
                    if (devicePath[1] == ':')
                    {
                        devicePath = bp.Device.DevicePath.Substring(0, 1).ToUpper() + bp.Device.DevicePath.Substring(1);
                    }
                    int i = 0;
                    // Only a match after position 0 counts: for DevicePath C:\bk\Media1.nbd and
                    // MediaName Media1 the file name starts at index 6, which leaves C:\bk\ as the
                    // path.
                    if ((i = devicePath.IndexOf(bp.Device.MediaName + ".nbd")) > 0)
                    {
                        devicePath = bp.Device.DevicePath.Substring(0, i);
                    }


                    bSettingsClient.Settings_DeviceUnit = devicePath;

                    // A path with a Network\ prefix becomes UNC form: the text from the first
                    // backslash onward is kept and another backslash is put in front, so
                    // Network\srv\share becomes \\srv\share, which FillDeviceParams then matches
                    // against network-class devices.
                    if (devicePath.StartsWith(@"Network\"))
                    {
                        bSettingsClient.Settings_DeviceUnit = @"\"+devicePath.Substring(devicePath.IndexOf(@"\"));
                    }

                    // FillDeviceParams reads the unit just set and fills the device id, class id
                    // and name from the engine's device list.
                    if (!FillDeviceParams(ref bSettingsClient))
                    {
                        throw new UnknownDeviceException("Unknown Device Classification");
                    }
                }
                // A trailing backslash is dropped unless the unit has three characters or fewer,
                // so C:\ keeps its root backslash while C:\bk\ becomes C:\bk.
                int duLength = bSettingsClient.Settings_DeviceUnit.Length;
                if (bSettingsClient.Settings_DeviceUnit.EndsWith(@"\") && duLength > 3)
                {
                    bSettingsClient.Settings_DeviceUnit = bSettingsClient.Settings_DeviceUnit.Substring(0, duLength - 1);
                }
                // Only the exact type + is an include; any other value, including an empty one, is
                // sent as an exclude.
                foreach (BackupPolicySelection selection in bp.Selections)
                {
                    var path = selection.Path;
                    // Uses the same Network\ to UNC conversion as the device path above.
                    if (path.StartsWith(@"Network\"))
                    {
                        path = @"\"+selection.Path.Substring(selection.Path.IndexOf(@"\"));
                    }
                    logger.Information(" selection.SelectionType= " + selection.SelectionType);
                    if (selection.SelectionType == "+")
                    {
                        logger.Information("Include ");
                        bSettingsClient.Settings_Select(path);
                    }
                    else
                    {
                        logger.Information("Exclude ");
                        bSettingsClient.Settings_Deselect(path);
                    }
                    logger.Information(" Client object has "+ bSettingsClient.Settings_SelectedPathCount.ToString() + " selections, including path= "+ bSettingsClient.Settings_SelectedPaths(bSettingsClient.Settings_SelectedPathCount - 1));
                }
                var excludeMask = string.Empty;
                var includeMask = string.Empty;
                //check for custom selections
                if (bp.CustomSelection != null)
                {
                    // Custom selection masks are held apart here and merged with the policy masks
                    // further down, with the custom mask placed first.
                    if (bp.CustomSelection.ExcludeMask != null)
                    {
                        excludeMask = bp.CustomSelection.ExcludeMask;
                    }
                    if (bp.CustomSelection.IncludeMask != null)
                    {
                        includeMask = bp.CustomSelection.IncludeMask;
                    }
                    // Each custom path goes into the pool list as its type followed by its path
                    // rather than through Settings_Select, and WriteCustomSelections applies the
                    // pool list.
                    var agentClient = Client.AgentServiceClientSingleton.Instance.Create();
                    var csm = agentClient.GetCustomSelectionPaths(bp.CustomSelection.CustomSelectionId).ToList();
                    foreach (var csp in csm)
                    {
                        mediaPools.Add(csp.SelectionType + csp.SelectionPath);
                    }
                }
                // Runs after the plain selections and before the settings are copied; it may
                // change the settings object and fill scriptEnvVarDups through its ref parameters.
                backupClientService.WriteCustomSelections(mediaPools, ref scriptEnvVarDups, ref bSettingsClient);

                 // map the policy to the settings
                bSettingsClient.Settings_BackupACL = (bp.Settings.BackupACL ? SecurityMode.useACL : SecurityMode.noACL);
                // Boolean policy flags become the engine's two-valued enum modes; ActivatePolicy
                // maps them back by comparing against the same enum members.
                bSettingsClient.Settings_BackupCompressFiles = (bp.Settings.BackupCompressFiles ? CompressionMode.compression : CompressionMode.noCompression);
                bSettingsClient.Settings_BackupEjectMedia = (bp.Settings.BackupEjectMedia ? EjectMode.eject : EjectMode.noEject);
                bSettingsClient.Settings_BackupEnableVSS = (bp.Settings.BackupEnableVSS ? OpenFileMode.openFileAgent : OpenFileMode.noOpenFile);
                bSettingsClient.Settings_BackupEncryptFiles = (bp.Settings.BackupEncryptFiles ? EncryptionMode.encrypt : EncryptionMode.noEncrypt);
                bSettingsClient.Settings_BackupRunAfter = bp.Settings.RunAfter;
                bSettingsClient.Settings_BackupRunBefore = bp.Settings.RunBefore;
                // BackupType and BackupWriteMode pass through as their integer values, so the
                // policy enums and the engine must share their numbering.
                bSettingsClient.Settings_BackupType = (int)bp.Settings.BackupType;
                bSettingsClient.Settings_BackupVerify = (bp.Settings.BackupVerify ? VerifyMode.verify : VerifyMode.noVerify);
                bSettingsClient.Settings_BackupWriteMode = (int)bp.Settings.BackupWriteMode;
                // The policy holds the chunk size as the engine value divided by 1024: 64 becomes
                // 65536, and ActivatePolicy divides by 1024 to get 64 back.
                bSettingsClient.Settings_ChunkSize = bp.Settings.ChunkSize * 1024;
                bSettingsClient.Settings_EmailLog = bp.Settings.EmailLog ? 1: 0;
                bSettingsClient.Settings_EmailLogAttachment = bp.Settings.EmailLogAttachment? 1:0;
                bSettingsClient.Settings_LogNotifyOpt = (LogNotification)bp.Settings.LogNotifyOption;
                bSettingsClient.Settings_LogWriteOpt = (int)bp.Settings.LogWriteOption;
                bSettingsClient.Settings_PrintLog = bp.Settings.PrintLog ? 1 : 0;
                bSettingsClient.Settings_SecretKey = bp.Settings.SecretKey;
                bSettingsClient.Settings_VirusEnabled = bp.Settings.VirusEnabled ? VirusMode.virusOn : VirusMode.virusOff;
                // Only IgnoreWarning maps to continue; every other action value becomes skip.
                bSettingsClient.Settings_VirusAction = bp.Settings.VirusAction == VirusInfectedFileAction.IgnoreWarning ? VirusAction.virusActionContinue : VirusAction.virusActionSkip;
                bSettingsClient.Settings_RunAsLoggedIn = bp.Settings.RunAsLoggedIn ? 1 : 0;
                bSettingsClient.Settings_RunAsUser = bp.Settings.RunAsUser;
                bSettingsClient.Settings_RunAsDomain = bp.Settings.RunAsDomain;
                bSettingsClient.Settings_RunAsPassword = bp.Settings.RunAsPassword;
                bSettingsClient.Settings_send_to = bp.Settings.EmailSendTo;
                bSettingsClient.Settings_send_cc = bp.Settings.EmailSendCc;
                bSettingsClient.Settings_SMTP_host = bp.Settings.EmailSMTPHost;
                bSettingsClient.Settings_send_name = bp.Settings.EmailSendName;
                bSettingsClient.Settings_send_from = bp.Settings.EmailSendFrom;
                // A null authenticate flag and a false one both give 0.
                bSettingsClient.Settings_iAuth = ((bp.Settings.EmailSMTPAuthenticate.HasValue && bp.Settings.EmailSMTPAuthenticate.Value)? 1:0);
                bSettingsClient.Settings_username = bp.Settings.EmailSMTPUserName;
                bSettingsClient.Settings_passwd = bp.Settings.EmailSMTPPassword;
                // Missing email values fall back to 1 retry, a time interval of 5 and port 25.
                bSettingsClient.Settings_iRetry = (bp.Settings.EmailRetries.HasValue ? bp.Settings.EmailRetries.Value : 1);
                bSettingsClient.Settings_iTimeInt = (bp.Settings.EmailTimeout.HasValue ? bp.Settings.EmailTimeout.Value : 5);
                bSettingsClient.Settings_iPort = (bp.Settings.EmailSMTPPort.HasValue ? bp.Settings.EmailSMTPPort.Value : 25);
                bSettingsClient.Settings_iUseSSL = ((bp.Settings.EmailUseSsl.HasValue && bp.Settings.EmailUseSsl.Value) ? 1 : 0);
                // Every filter starts with all enable flags at 0 and with 512-element mask
                // buffers; each criterion below sets its flag to 1 only when the policy sets it,
                // so unset criteria stay off in the script.
                var scriptFilter = new NS_FILTER();
                scriptFilter.ExcludeMaskEnable = 0;
                scriptFilter.IncludeMaskEnable = 0;
                scriptFilter.MaximumSizeEnable = 0;
                scriptFilter.MinimumSizeEnable = 0;
                scriptFilter.ExcludeAttributesEnable = 0;
                scriptFilter.AccessDateMaximumEnable = 0;
                scriptFilter.AccessDateMinimumEnable = 0;
                scriptFilter.ModifyDateMaximumEnable = 0;
                scriptFilter.ModifyDateMinimumEnable = 0;
                scriptFilter.CreateDateMaximumEnable = 0;
                scriptFilter.CreateDateMinimumEnable = 0;
                scriptFilter.ExcludeMask = new ushort[512];
                scriptFilter.IncludeMask = new ushort[512];
                var excludeMaskString = "";
                // A whitespace-only mask counts as absent, while a non-blank one is kept
                // untrimmed.
                if (bp.Settings.ExcludeMask != null && bp.Settings.ExcludeMask.Trim().Length > 0)
                {
                    excludeMaskString = bp.Settings.ExcludeMask;
                }
                var personalExcludeMask = "";
                // Custom and policy exclude masks are joined with a comma, custom first: *.tmp
                // from the custom selection and *.bak from the policy give *.tmp,*.bak. When only
                // one is present it is used alone.
                if ((excludeMask.Length>0) && (excludeMaskString.Length > 0))
                {
                    personalExcludeMask = excludeMask+","+excludeMaskString;
                }
                else if (excludeMask.Length > 0)
                {
                    personalExcludeMask = excludeMask;
                }
                else if (excludeMaskString.Length > 0)
                {
                    personalExcludeMask = excludeMaskString;
                }
                if (personalExcludeMask.Length > 0)
                {
                    scriptFilter.ExcludeMaskEnable = 1;
                    ALVONO.BackupClientService.PutString(personalExcludeMask, scriptFilter.ExcludeMask);
                }
                var includeMaskString = "";
                if (bp.Settings.IncludeMask != null && bp.Settings.IncludeMask.Trim().Length > 0)
                {
                    includeMaskString = bp.Settings.IncludeMask;
                }
                // The include masks follow the same rules and order as the exclude masks above.
                var personalIncludeMask = "";
                if ((includeMask.Length > 0) && (includeMaskString.Length > 0))
                {
                    personalIncludeMask = includeMask + "," + includeMaskString;
                }
                else if (includeMask.Length > 0)
                {
                    personalIncludeMask = includeMask;
                }
                else if (includeMaskString.Length > 0)
                {
                    personalIncludeMask = includeMaskString;
                }
                if (personalIncludeMask.Length > 0)
                {
                    scriptFilter.IncludeMaskEnable = 1;
                    ALVONO.BackupClientService.PutString(personalIncludeMask, scriptFilter.IncludeMask);
                }
                // Size limits are enabled only for values above 0, so 0 or null means no limit on
                // that side.
                if (bp.Settings.FileSizeMax.HasValue && bp.Settings.FileSizeMax > 0) 
                {
                    scriptFilter.MaximumSizeEnable = 1;
                    scriptFilter.MaximumSize = bp.Settings.FileSizeMax.Value;
                }
                if (bp.Settings.FileSizeMin.HasValue && bp.Settings.FileSizeMin > 0) 
                {
                    scriptFilter.MinimumSizeEnable = 1;
                    scriptFilter.MinimumSize = bp.Settings.FileSizeMin.Value;
                }
                if (bp.Settings.ExcludeAttributes != null)
                {
                    // Attribute flags are packed as ReadOnly = 1, Hidden = 2 and System = 4, so
                    // Hidden together with System gives 6, and with none of the three set the
                    // criterion stays off. ActivatePolicy casts the stored number straight back to
                    // ExcludeAttributes.
                    uint exattr = 0;
                    if ((bp.Settings.ExcludeAttributes & ExcludeAttributes.Hidden) == ExcludeAttributes.Hidden)
                    {
                        exattr += 2;
                    }
                    if ((bp.Settings.ExcludeAttributes & ExcludeAttributes.ReadOnly) == ExcludeAttributes.ReadOnly)
                    {
                        exattr += 1;
                    }
                    if ((bp.Settings.ExcludeAttributes & ExcludeAttributes.System) == ExcludeAttributes.System)
                    {
                        exattr += 4;
                    }
                    if (exattr > 0)
                    {
                        scriptFilter.ExcludeAttributesEnable = 1;
                        scriptFilter.ExcludeAttributes = exattr;
                    }
                }
                // Each date bound is enabled only when it is set, and it goes through AdjustForDST
                // before DateTimeToLong, the same conversion used for the schedule start time.
                if (bp.Settings.DateAccessedEnd != null) 
                {
                    scriptFilter.AccessDateMaximumEnable = 1;
                    scriptFilter.AccessDateMaximum = ALVONO.BackupClientService.DateTimeToLong(ALVONO.BackupClientService.AdjustForDST((DateTime)bp.Settings.DateAccessedEnd));
                }
                if (bp.Settings.DateAccessedStart != null) 
                {
                    scriptFilter.AccessDateMinimumEnable = 1;
                    scriptFilter.AccessDateMinimum = ALVONO.BackupClientService.DateTimeToLong(ALVONO.BackupClientService.AdjustForDST((DateTime)bp.Settings.DateAccessedStart));
                }
                if (bp.Settings.DateCreatedEnd != null) 
                {
                    scriptFilter.CreateDateMaximumEnable = 1;
                    scriptFilter.CreateDateMaximum = ALVONO.BackupClientService.DateTimeToLong(ALVONO.BackupClientService.AdjustForDST((DateTime)bp.Settings.DateCreatedEnd));
                }
                if (bp.Settings.DateCreatedStart != null) 
                {
                    scriptFilter.CreateDateMinimumEnable = 1;
                    scriptFilter.CreateDateMinimum = ALVONO.BackupClientService.DateTimeToLong(ALVONO.BackupClientService.AdjustForDST((DateTime)bp.Settings.DateCreatedStart));
                }
                if (bp.Settings.DateModifiedEnd != null) 
                {
                    scriptFilter.ModifyDateMaximumEnable = 1;
                    scriptFilter.ModifyDateMaximum = ALVONO.BackupClientService.DateTimeToLong(ALVONO.BackupClientService.AdjustForDST((DateTime)bp.Settings.DateModifiedEnd));
                }
                if (bp.Settings.DateModifiedStart != null) 
                {
                    scriptFilter.ModifyDateMinimumEnable = 1;
                    scriptFilter.ModifyDateMinimum = ALVONO.BackupClientService.DateTimeToLong(ALVONO.BackupClientService.AdjustForDST((DateTime)bp.Settings.DateModifiedStart));
                }

                // The filter has to be written into the settings object before the save, or the
                // saved script would not contain it.
                bSettingsClient.Settings_WriteFilter(ref scriptFilter);
                bSettingsClient.Settings_SaveScript(scriptPath);
                // The environment variable table is written after the save, against the script
                // path just written.
                if (scriptEnvVarDups.Count > 0)
                {
                    backupClientService.PutEnvVarTable(scriptPath, scriptEnvVarDups, BackupClientEngineControlLib.JobType.JOB_BACKUP);
                }
                logger.Information("CreateScriptFromPolicy for: " + policyName+" AFTER");
            }
            catch (Exception e)
            {
                // Both the short message and the full exception are logged before the exception is
                // rethrown unchanged.
                logger.Information("CreateScriptFromPolicy for: " + bp.BasicData.PolicyName + " error: "+e.Message.ToString());
                logger.Information(string.Format("Exception in CreateScriptFromPolicy: {0}", e.ToString()));
                throw;
            }
        }
        /// <summary>
        /// Builds an engine schedule named after the policy that points at
        /// \cmc\&lt;PolicyName&gt;.nbk, the path CreateScriptFromPolicy writes. If a schedule of
        /// that name already exists, it is modified in place under its id; otherwise a new one is
        /// added.
        /// </summary>
        public void CreateScheduleFromPolicy(BackupPolicy bp)
        {
            try
            {
                var newSchedule = new NS_SCHEDULE();
                // The text fields are fixed-size ushort buffers that PutString fills, and the day
                // mask has one slot per weekday.
                newSchedule.scriptPath = new ushort[4096];
                newSchedule.schName = new ushort[100];
                newSchedule.runAs = new ushort[100];
                newSchedule.dayOfWeekMask = new int[7];
                string userName = "";
                ALVONO.BackupClientService.PutString(userName, newSchedule.runAs);
                string policyName = bp.BasicData.PolicyName;
                ALVONO.BackupClientService.PutString(policyName, newSchedule.schName);
                string scriptPath = @"\cmc\" + policyName + ".nbk";
                ALVONO.BackupClientService.PutString(scriptPath, newSchedule.scriptPath);
                // The schedule type reaches the engine mode through a byte cast, so ScheduleType
                // and SchedMode must share numeric values; ActivatePolicy casts the mode back the
                // same way.
                newSchedule.schMode = (SchedMode)(byte)bp.Schedule.ScheduleType;
                DateTime firstRun = bp.Schedule.FirstRunDateTime;
                // When Randomize is true, RandomizeRangeMinutes must hold a value, or reading
                // .Value throws InvalidOperationException; a range of 0 or less keeps the
                // configured start.
                if (bp.Schedule.Randomize && bp.Schedule.RandomizeRangeMinutes.Value >0)
                {
                    firstRun = GetRandomDateTimeInRange(bp.Schedule.FirstRunDateTime, bp.Schedule.RandomizeRangeMinutes.Value);
                }
                // The start time, randomized or not, is adjusted for DST before it is converted to
                // the engine's long form.
                var adjustedFirstRun = ALVONO.BackupClientService.AdjustForDST(firstRun);
                newSchedule.startTime = ALVONO.BackupClientService.DateTimeToLong(adjustedFirstRun);
                // Missing intervals and a missing day of month default to 1.
                newSchedule.intervalSeconds = bp.Schedule.IntervalSeconds ?? 1;
                newSchedule.intervalMinutes = bp.Schedule.IntervalMinutes ?? 1;
                newSchedule.intervalDays = bp.Schedule.IntervalDays ?? 1;
                newSchedule.intervalHours = bp.Schedule.IntervalHours ?? 1;
                newSchedule.intervalWeeks = bp.Schedule.IntervalWeeks ?? 1;
                newSchedule.intervalMonths = bp.Schedule.IntervalMonths ?? 1;
                newSchedule.dayNumber = (int)(bp.Schedule.DayOfMonth ?? 1);
                // Index 0 is Sunday through index 6 Saturday, so Monday plus Friday gives
                // 0,1,0,0,0,1,0; a null DaysOfWeek leaves all seven slots at 0.
                int[] dayOfWeekMask = new int[7];
                if (bp.Schedule.DaysOfWeek != null)
                {
                    if ((bp.Schedule.DaysOfWeek & DaysOfWeek.Sunday) == DaysOfWeek.Sunday)
                    {
                        dayOfWeekMask[0] = 1;
                    }
                    if ((bp.Schedule.DaysOfWeek & DaysOfWeek.Monday) == DaysOfWeek.Monday)
                    {
                        dayOfWeekMask[1] = 1;
                    }
                    if ((bp.Schedule.DaysOfWeek & DaysOfWeek.Tuesday) == DaysOfWeek.Tuesday)
                    {
                        dayOfWeekMask[2] = 1;
                    }
                    if ((bp.Schedule.DaysOfWeek & DaysOfWeek.Wednesday) == DaysOfWeek.Wednesday)
                    {
                        dayOfWeekMask[3] = 1;
                    }
                    if ((bp.Schedule.DaysOfWeek & DaysOfWeek.Thursday) == DaysOfWeek.Thursday)
                    {
                        dayOfWeekMask[4] = 1;
                    }
                    if ((bp.Schedule.DaysOfWeek & DaysOfWeek.Friday) == DaysOfWeek.Friday)
                    {
                        dayOfWeekMask[5] = 1;
                    }
                    if ((bp.Schedule.DaysOfWeek & DaysOfWeek.Saturday) == DaysOfWeek.Saturday)
                    {
                        dayOfWeekMask[6] = 1;
                    }
                }
                newSchedule.dayOfWeekMask = dayOfWeekMask;
                int i = 0;
                // When a schedule of this name exists, its current script path buffer is kept
                // instead of the \cmc\ path, the new values replace everything else, and the found
                // id is set before Sch_Modify.
                if ((i = LookupSchedule(bp.BasicData.PolicyName)) != 0)
                {
                    backupEngineFactory.Create().Sch_Get(i, out var existingSchedule);
                    newSchedule.scriptPath = existingSchedule.scriptPath;
                    existingSchedule = newSchedule;
                    existingSchedule.id = i;
                    backupEngineFactory.Create().Sch_Modify(ref existingSchedule);
                }
                else
                {
                    // Sch_Add stores the schedule and reports its id through i.
                    backupEngineFactory.Create().Sch_Add(ref newSchedule, out i);
                }
            }
            catch (Exception e)
            {
                // Only the message is logged here, while the other methods log the full exception.
                logger.Information(string.Format("Exception in CreateScheduleFromPolicy: {0}", e.Message));
                throw;
            }
        }

        public void TestSomething()
        {
        }
        /// <summary>
        /// Scans engine schedule slots 0 to 99 and adds the name of each occupied slot (id not 0)
        /// whose script path does not contain \cmc\&lt;name&gt;.nbk. A schedule Nightly with script
        /// \cmc\Nightly.nbk is skipped, and one with \Jobs\Nightly.nbk is listed. The caller's list
        /// is appended to, not cleared, and errors are logged and swallowed, so the list may hold
        /// only the slots read before a failure.
        /// </summary>
        public void GetClientBackupPolicies(ref List<string> policyList)
        {
            try
            {
                var ss = new NS_SCHEDULE();
                for (int idx = 0; idx < 100; idx++)
                {
                    backupEngineFactory.Create().Sch_GetByIndex(idx, out ss);
                    if (ss.id != 0)
                    {
                        string scriptPath;
                        string schName;
                        string tmpScriptPath;
                        scriptPath = ALVONO.BackupClientService.GetString(ss.scriptPath);
                        schName = ALVONO.BackupClientService.GetString(ss.schName);
                        tmpScriptPath = @"\cmc\" + schName + ".nbk";
                        if (!scriptPath.Contains(tmpScriptPath))
                        {
                            policyList.Add(schName);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                logger.Information(string.Format("Error getting policy list from client: {0}", e.ToString()));
            }
        }

        /// <summary>
        /// Turns an existing client schedule and its script into a BackupPolicy: the schedule is
        /// found by name, its script path is read and loaded, then the script's selections and
        /// filter are read and each part of bp is replaced. scriptPath is returned by ref so that
        /// PurgePolicy can remove the originals afterwards. Each failing step throws a plain
        /// Exception with its own message, and the original exception is discarded.
        /// </summary>
        public void ActivatePolicy(string clientPolicyName, string userName, ref BackupPolicy bp, ref string scriptPath)
        {
            int sid;
            // A return of 0 from LookupSchedule means no slot has this exact name.
            if ((sid = LookupSchedule(clientPolicyName)) == 0)
            {
                throw new Exception(string.Format("Unable to locate the named schedule: {0}", clientPolicyName));
            }
            NS_SCHEDULE schedule;
            try
            {
                backupEngineFactory.Create().Sch_Get(sid, out schedule);
            }
            catch
            {
                throw new Exception(string.Format("Unable to load the named schedule: {0}", clientPolicyName));
            }
            var settings = new BSettingsClass();
            try
            {
                scriptPath = ALVONO.BackupClientService.GetString(schedule.scriptPath);
                // The script is loaded by its path with [sync] in front, and the device unit and
                // media name are logged to show what was read.
                settings.Settings_LoadScript("[sync]" + scriptPath);
                logger.Information(" ActivatePolicy -  bSettingsClient.Settings.DeviceUnit= " + settings.Settings_DeviceUnit);
                logger.Information(" ActivatePolicy -  bSettingsClient.Settings_MediaName= " + settings.Settings_MediaName);
            }
            catch
            {
                throw new Exception(string.Format("Unable to load the script: {0}", scriptPath));
            }

            // Load Selections and Excludes
            var scriptSelections = new List<string>();
            try
            {
                // GetScriptSelections reads the selections from the script file by path through
                // the engine, apart from the settings object loaded above.
                GetScriptSelections(scriptPath, ref scriptSelections);
            }
            catch
            {
                throw new Exception(string.Format("Unable to get selections from script: {0}", scriptPath));
            }
            var scriptFilter = new NS_FILTER();
            try
            {
                settings.Settings_ReadFilter(out scriptFilter);
            }
            catch
            {
                throw new Exception(string.Format("Unable to get filters from script: {0}", scriptPath));
            }

            // DaysOfWeek is rebuilt by shifting mask slot n to bit n, so slot 0 (Sunday) is bit 0
            // and the mask 0,1,0,0,0,1,0 gives 2 | 32 = 34. This relies on each slot being 0 or 1,
            // as CreateScheduleFromPolicy writes them. Randomize and its range are not restored.
            bp.Schedule = new BackupPolicySchedule()
            {
                ScheduleType = (ScheduleType)schedule.schMode,
                IntervalSeconds = schedule.intervalSeconds,
                IntervalMinutes = schedule.intervalMinutes,
                IntervalHours = schedule.intervalHours,
                IntervalDays = schedule.intervalDays,
                IntervalWeeks = schedule.intervalWeeks,
                IntervalMonths = schedule.intervalMonths,
                FirstRunDateTime = ALVONO.BackupClientService.LongToDateTime(schedule.startTime),
                DayOfMonth = (byte)schedule.dayNumber,
                DaysOfWeek = (DaysOfWeek)(schedule.dayOfWeekMask[0] | schedule.dayOfWeekMask[1] << 1 | schedule.dayOfWeekMask[2] << 2 | schedule.dayOfWeekMask[3] << 3 | schedule.dayOfWeekMask[4] << 4 | schedule.dayOfWeekMask[5] << 5 | schedule.dayOfWeekMask[6] << 6),
            };
            // The name is the machine name, an underscore and the client name, as in
            // SRV01_Nightly, while the description keeps the client name alone; PolicyId and the
            // dates stay at their defaults.
            bp.BasicData = new BackupPolicyBasicData()
            {
                PolicyName = System.Environment.MachineName + "_" + clientPolicyName,
                PolicyDescription = clientPolicyName,
                OwnerName = userName
            };
            string sPath = settings.Settings_DeviceUnit;
            string mName = settings.Settings_MediaName;
            string sName = settings.Settings_SessionName;
            // Device values come straight from the loaded script, so DevicePath is the engine's
            // device unit rather than a [ symbol.
            bp.Device = new BackupPolicyDevice()
            {
                DevicePath = sPath,
                MediaName = mName,
                SessionName = sName
            };

            var policySelections = new List<BackupPolicySelection>();
            // Each entry starts with + or -, which GetScriptSelections guarantees, so the first
            // character is the type and the rest is the path: -C:\Temp gives type - and path
            // C:\Temp.
            foreach (string s in scriptSelections)
            {
                policySelections.Add(new BackupPolicySelection()
                {
                    SelectionType = s.Substring(0, 1),
                    Path = s.Substring(1),
                });
            }
            bp.Selections = policySelections.ToArray();
            // Settings start from a new object, so filter criteria that are off in the script keep
            // that object's defaults.
            bp.Settings = new BackupPolicySetting();
            bp.Settings.BackupACL = (settings.Settings_BackupACL == SecurityMode.useACL ? true : false);
            bp.Settings.BackupCompressFiles = (settings.Settings_BackupCompressFiles == CompressionMode.compression ? true : false);
            bp.Settings.BackupEjectMedia = (settings.Settings_BackupEjectMedia == EjectMode.eject ? true : false);
            bp.Settings.BackupEnableVSS = (settings.Settings_BackupEnableVSS == OpenFileMode.openFileAgent ? true : false);
            bp.Settings.BackupEncryptFiles = (settings.Settings_BackupEncryptFiles == EncryptionMode.encrypt ? true : false);
            bp.Settings.BackupType = (BackupType)settings.Settings_BackupType;
            bp.Settings.BackupVerify = (settings.Settings_BackupVerify == VerifyMode.verify ? true : false);
            bp.Settings.BackupWriteMode = (BackupWriteMode)settings.Settings_BackupWriteMode;
            // Integer division reverses the multiplication by 1024 applied when the script was
            // written, so 65536 gives 64.
            bp.Settings.ChunkSize = settings.Settings_ChunkSize / 1024;
            if (scriptFilter.ExcludeAttributesEnable == 1)
            {
                // The packed attribute number is cast through byte straight back to
                // ExcludeAttributes.
                bp.Settings.ExcludeAttributes = (ExcludeAttributes)(byte)scriptFilter.ExcludeAttributes;
            }
            if (scriptFilter.IncludeMaskEnable == 1)
            {
                bp.Settings.IncludeMask = ALVONO.BackupClientService.GetString(scriptFilter.IncludeMask);
            }
            if (scriptFilter.ExcludeMaskEnable == 1)
            {
                bp.Settings.ExcludeMask = ALVONO.BackupClientService.GetString(scriptFilter.ExcludeMask);
            }
            if (scriptFilter.MinimumSizeEnable == 1)
            {
                bp.Settings.FileSizeMin = scriptFilter.MinimumSize;
            }
            if (scriptFilter.MaximumSizeEnable == 1)
            {
                bp.Settings.FileSizeMax = scriptFilter.MaximumSize;
            }

            if (scriptFilter.AccessDateMaximumEnable == 1)
            {
                bp.Settings.DateAccessedEnd = ALVONO.BackupClientService.LongToDateTime(scriptFilter.AccessDateMaximum);
            }
            if (scriptFilter.AccessDateMinimumEnable == 1)
            {
                bp.Settings.DateAccessedStart = ALVONO.BackupClientService.LongToDateTime(scriptFilter.AccessDateMinimum);
            }
            if (scriptFilter.CreateDateMaximumEnable == 1)
            {
                bp.Settings.DateCreatedEnd = ALVONO.BackupClientService.LongToDateTime(scriptFilter.CreateDateMaximum);
            }
            if (scriptFilter.CreateDateMinimumEnable == 1)
            {
                bp.Settings.DateCreatedStart = ALVONO.BackupClientService.LongToDateTime(scriptFilter.CreateDateMinimum);
            }
            if (scriptFilter.ModifyDateMaximumEnable == 1)
            {
                bp.Settings.DateModifiedEnd = ALVONO.BackupClientService.LongToDateTime(scriptFilter.ModifyDateMaximum);
            }
            if (scriptFilter.ModifyDateMinimumEnable == 1)
            {
                bp.Settings.DateModifiedStart = ALVONO.BackupClientService.LongToDateTime(scriptFilter.ModifyDateMinimum);
            }


            bp.Settings.EmailLog = (settings.Settings_EmailLog == 1 ? true : false);
            bp.Settings.EmailLogAttachment = (settings.Settings_EmailLogAttachment == 1 ? true : false);
            bp.Settings.EmailRetries = settings.Settings_iRetry;
            bp.Settings.EmailTimeout = settings.Settings_iTimeInt;
            bp.Settings.EmailSendCc = settings.Settings_send_cc;
            bp.Settings.EmailSendFrom = settings.Settings_send_from;
            bp.Settings.EmailSendName = settings.Settings_send_name;
            bp.Settings.EmailSendTo = settings.Settings_send_to;
            bp.Settings.EmailSMTPAuthenticate = (settings.Settings_iAuth == 1 ? true : false);
            bp.Settings.EmailSMTPHost = settings.Settings_SMTP_host;
            // Passwords and the secret key are encrypted before being stored in the policy;
            // CreateScriptFromPolicy decrypts policy settings before it writes them to a script.
            bp.Settings.EmailSMTPPassword = EncryptionUtility.Encrypt(settings.Settings_passwd);
            bp.Settings.EmailSMTPPort = settings.Settings_iPort;
            bp.Settings.EmailUseSsl = (settings.Settings_iUseSSL == 1 ? true : false);
            bp.Settings.EmailSMTPUserName = settings.Settings_username;
            bp.Settings.LogNotifyOption = (LogNotifyOption)(int)settings.Settings_LogNotifyOpt;
            bp.Settings.LogWriteOption = (LogMode)settings.Settings_LogWriteOpt;
            bp.Settings.PrintLog = (settings.Settings_PrintLog == 1 ? true : false);
            bp.Settings.RunAsUser = settings.Settings_RunAsUser;
            bp.Settings.RunAsDomain = settings.Settings_RunAsDomain;
            bp.Settings.RunAsLoggedIn = (settings.Settings_RunAsLoggedIn == 1 ? true : false);
            bp.Settings.RunAsPassword = EncryptionUtility.Encrypt(settings.Settings_RunAsPassword);
            bp.Settings.SecretKey = EncryptionUtility.Encrypt(settings.Settings_SecretKey);
            bp.Settings.RunAfter = settings.Settings_BackupRunAfter;
            bp.Settings.RunBefore = settings.Settings_BackupRunBefore;
            bp.Settings.VirusEnabled = (settings.Settings_VirusEnabled == VirusMode.virusOn ? true : false);
            // virusActionContinue maps back to IgnoreWarning and any other engine action to
            // SkipFile, the reverse of the mapping used when the script is written.
            bp.Settings.VirusAction = (settings.Settings_VirusAction == VirusAction.virusActionContinue ? VirusInfectedFileAction.IgnoreWarning : VirusInfectedFileAction.SkipFile);
        }

        /// <summary>
        /// Removes the schedule by name and then the script by its full path, which is the form
        /// ActivatePolicy returns. Errors are logged and not rethrown, so the caller is not told
        /// when removal fails.
        /// </summary>
        public void PurgePolicy(string schName, string scriptPath)
        {
            try
            {
                DeleteScheduleFromClient(schName);
                DeleteScriptFromClient(scriptPath,true);
            }
            catch (Exception e)
            {
                logger.Information(string.Format("Error deleting script/schedule ({0} / {1}) after activating a client policy: {2}", scriptPath,schName, e.ToString()));
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// The first call, made with sCount at 0, leaves the number of selected paths in sCount;
        /// each later call fetches one path by its 1-based position, so a count of 3 reads
        /// positions 1, 2 and 3. Only entries starting with - or + are added, and they are appended
        /// to the caller's list.
        /// </summary>
        private void GetScriptSelections(string scriptPath, ref List<string> scriptSelections)
        {
            var scriptPath_ = scriptPath;

            string sPath;
            var jType = BackupClientEngineControlLib.JobType.JOB_BACKUP;
            int sCount = 0;
            int sLength = 0;
            backupEngineFactory.Create().cmc_GetSelectedPaths(scriptPath_, jType, ref sCount, out sPath);
            if (sCount == 0)
            {
                return;
            }
            sLength = sCount;
            sCount = 1;
            while (sCount <= sLength)
            {
                backupEngineFactory.Create().cmc_GetSelectedPaths(scriptPath_, jType, ref sCount, out sPath);
                if (sPath.StartsWith("-") || sPath.StartsWith("+"))
                {
                    scriptSelections.Add(sPath);
                }
                sCount++;
            }
        }
        /// <summary>
        /// Resolves the device for a plain device unit by walking the engine's device list and
        /// taking the first device that matches. A device name with a colon at index 1 is cut at
        /// its first space, so C: Local Disk is compared as C:. A device matches when the unit
        /// contains that name, or when the unit starts with \\ and the device class id contains
        /// ntwk. The full device name is stored, not the cut one, and no match or any exception
        /// yields false.
        /// </summary>
        private bool FillDeviceParams(ref BSettings bSettings)
        {
            var foundParams = false;
            string localDevPath = bSettings.Settings_DeviceUnit;
            try
            {
                NS_DEVICES devices;
                devices = new NS_DEVICES();
                backupEngineFactory.Create().Ctl_GetDevices(-1, out devices);
                string ldevice;
                string rdevice;
                string cname;
                for (int d = 0; d < devices.numDevices; d++)
                {
                    ldevice = ALVONO.BackupClientService.GetString(devices.device[d].name);
                    cname = ALVONO.BackupClientService.GetString(devices.device[d].classId);
                    // Names without a drive letter are compared after surrounding spaces are
                    // trimmed.
                    var trimDevice = ldevice.Trim();
                    if (ldevice.IndexOf(':') == 1)
                    {
                        int trimIdx;
                        if ((trimIdx = ldevice.IndexOf(' ')) > 0)
                        {
                            trimDevice = ldevice.Substring(0, trimIdx);
                        }
                    }
                    rdevice = trimDevice;
                    if ((localDevPath.Contains(rdevice)) ||
                        ((localDevPath.StartsWith(@"\\")) &&
                         (cname.Contains("ntwk"))))
                    {
                        foundParams = true;
                        bSettings.Settings_DeviceId = devices.device[d].deviceId;
                        bSettings.Settings_DeviceClassId = ALVONO.BackupClientService.GetString(devices.device[d].classId);
                        bSettings.Settings_DeviceName = ALVONO.BackupClientService.GetString(devices.device[d].name);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                logger.Information(string.Format("Error in FillDeviceParams: {0}", e.ToString()));
                foundParams = false;
            }
            return foundParams;
        }

        /// <summary>
        /// Parse symbolic-symbols, ie {[DISK] <DAPI320>}
        /// </summary>
        private bool FillDeviceParamsFromSymbol(ref BSettings bSettings, String devSymbol, ref String variableDevicePath)
        {
            // The symbol is split at its first ]: the bracketed part picks a device class id, and
            // a tail holding both < and > after the bracket is handed back through
            // variableDevicePath. The six known symbols each map to a class id, and any other
            // symbol leaves the target as notfound. Any exception, including the one for a missing
            // bracket, is logged and gives false.
            var foundParams = false;
            try
            {
                NS_DEVICES devices;
                devices = new NS_DEVICES();
                backupEngineFactory.Create().Ctl_GetDevices(-1, out devices);
                string targetClassid = "notfound";
                string classId;
                
                //strip square-brackets and <.*> - not needed to find classid
                int cidx = devSymbol.IndexOf("]");
                // The ] must sit at index 2 or later, so [] and text without ] are rejected, while
                // [NET] passes with ] at index 4.
                if (cidx > 1)
                {
                    // The tail is kept only when both < and > appear after the bracket; otherwise
                    // variableDevicePath stays as the caller passed it.
                    if ((devSymbol.IndexOf("<") > cidx) && (devSymbol.IndexOf(">") > cidx))
                    {
                        variableDevicePath = devSymbol.Substring(cidx+1);
                    }
                    devSymbol = devSymbol.Substring(0, cidx+1);
                }
                else
                {
                    throw new Exception("Device symbol missing closing square bracket, improper specification.");
                }

                // [DISK] is the only symbol that asks for an exact match; the others take the
                // first device whose class id contains the target.
                bool exactMatch = false;
                var devMatchFound = false;
                switch(devSymbol)
                {
                    case "[XSP]":
                        targetClassid = "nnwb";
                        break;
                    case "[FTP]":
                        targetClassid = "ftpp";
                        break;
                    case "[AMZ]":
                        targetClassid = "webp";
                        break;
                    case "[TAPE]":
                        targetClassid = "tape";
                        break;
                    case "[NET]":
                        targetClassid = "ntwk";
                        break;
                    case "[DISK]":
                        targetClassid = "disk";
                        exactMatch = true;
                        break;
                }
                // Index of the first disk-class device seen, kept as a fallback for [DISK] when no
                // disk matches the variable path.
                var idForDiskfound = -1;
                for (var d = 0; d < devices.numDevices; d++)
                {
                    classId = ALVONO.BackupClientService.GetString(devices.device[d].classId);
                    if ((classId.Contains("disk")) && (idForDiskfound == -1))
                    {
                        idForDiskfound = d;
                    }
                    if ((classId.Length > 0) && (classId.Contains(targetClassid)))
                    {
                        // For [DISK], each disk candidate is written into the settings until one
                        // matches, so the settings may hold a disk that did not match; the
                        // fallback below replaces it when none matches.
                        if ((!exactMatch) || (exactMatch && !devMatchFound))
                        {
                            bSettings.Settings_DeviceName = ALVONO.BackupClientService.GetString(devices.device[d].name);
                            bSettings.Settings_DeviceId = devices.device[d].deviceId;
                            bSettings.Settings_DeviceClassId = classId;
                        }
                        if (exactMatch && !devMatchFound)
                        {
                            // A variable path in <...> form accepts the first disk; otherwise the
                            // device name must contain the path's first three characters, so
                            // [DISK]D:\x<y> hands back D:\x<y> and needs a disk whose name
                            // contains D:\.
                            if (variableDevicePath.StartsWith("<"))
                            {
                                devMatchFound = true;
                            }
                            else if (variableDevicePath.Length >= 3 && bSettings.Settings_DeviceName.Contains(variableDevicePath.Substring(0, 3)))
                            {
                                devMatchFound = true;
                            }
                        }
                        if ((!exactMatch) || (exactMatch && devMatchFound))
                        {
                            foundParams = true;
                            break;
                        }
                    }
                }
                // When no disk matched the variable path, the first disk-class device seen is used
                // and the lookup still reports success; with no disk at all the result stays
                // false.
                if (exactMatch && !devMatchFound && idForDiskfound != -1)
                {
                    bSettings.Settings_DeviceName = ALVONO.BackupClientService.GetString(devices.device[idForDiskfound].name);
                    bSettings.Settings_DeviceId = devices.device[idForDiskfound].deviceId;
                    bSettings.Settings_DeviceClassId = ALVONO.BackupClientService.GetString(devices.device[idForDiskfound].classId);
                    foundParams = true;
                }
            }
            catch (Exception e)
            {
                logger.Information(string.Format("Error in FillDeviceParams: {0}", e.ToString()));
                foundParams = false;
            }
            return foundParams;
        }

        /// <summary>
        /// Adds a uniform random offset from 0 up to, but not including, minuteRange minutes, so a
        /// start of 01:00 with a range of 30 gives a time from 01:00 to just before 01:30. A new
        /// Random is created on every call.
        /// </summary>
        public DateTime GetRandomDateTimeInRange(DateTime startDateTime, int minuteRange)
        {
            Random random = new Random();
            double minutesToAdd = random.NextDouble() * (double)minuteRange;
            return startDateTime.AddMinutes(minutesToAdd);
        }

        /// <summary>
        /// Lookup schedule id by name - listing is pulled from
        /// the Client Object directly.
        /// </summary>
        public int LookupSchedule(string schName)
        {
            // Scans slots 0 to 99 in order and returns the id of the first occupied slot whose
            // name equals schName exactly, with case counting. A result of 0 means not found, and
            // an engine error is logged and also yields 0. Names in slots beyond 99 are never
            // seen.
            var sID = 0;
            try
            {
                string name;
                NS_SCHEDULE schedule;
                schedule = new NS_SCHEDULE();
 
                for (var i = 0; i < 100; i++)
                {
                    backupEngineFactory.Create().Sch_GetByIndex(i, out schedule);
                    if (schedule.id != 0)
                    {
                        name = ALVONO.BackupClientService.GetString(schedule.schName);
                        if (name == schName)
                        {
                            sID = schedule.id;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Information(string.Format("Error in FillDeviceParams: {0}", e.ToString()));
            }
            return sID;
        }
        #endregion

        /// <summary>
        /// Summary row returned by GetPolicyStateList: the stored ID, the LastModified text and the
        /// policy name.
        /// </summary>
        public class PolicyState
        {
            public long Id { get; set; }
            public string ModDate { get; set; }
            public string PolicyName { get; set; }
        }

        /// <summary>
        /// Raised by CreateScriptFromPolicy when the device cannot be resolved; because it is
        /// private, callers outside this class can catch it only as Exception.
        /// </summary>
        private class UnknownDeviceException : Exception
        {
            public UnknownDeviceException(string message) : base(message)
            {
            }
        }
    }
}
