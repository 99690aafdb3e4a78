/*
 * Keeps one process-wide WCF duplex connection to the Management Service and drives the agent's
 * periodic reporting over it. Create builds or repairs the callback, instance context and client,
 * optionally from a separate config file. On a fresh connection it subscribes to obtain the agent
 * GUID, and on first use it starts a one-shot 3-second timer that OnElapsedTime restarts after
 * each tick. Every tenth tick the backup engine is checked, its availability is reported when it
 * changes, and new job records become job-history entries, status updates and log uploads. A job
 * still running is remembered across ticks until HandlePendingCompleted can settle it. Connection
 * and job-tracking state live in static fields guarded by thisLock, and the fault handlers,
 * ReInitialize and the heartbeat all rebuild through Create.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceProcess;
using System.Timers;
using ManagementServer.Agent.Service.AgentService;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using ManagementServer.Common;

namespace ManagementServer.Agent.Service
{
    /// <summary>
    /// Apart from the two registry helpers, every member is static, so all callers share the same
    /// client, timer, counters and active-job fields.
    /// </summary>
    public class AgentServiceClientFactory
    {
        /// <summary>
        /// Shared client. Disconnect aborts it without clearing the reference, so the next Create
        /// finds it Closed and builds a new one.
        /// </summary>
        private static AgentServiceClient _agentServiceClient = null;
        /// <summary>
        /// Wraps the callback object for the duplex channel. Create replaces it when it is missing,
        /// Faulted or Closed, and its Faulted event leads back to Create.
        /// </summary>
        private static InstanceContext _instanceContext = null;
        /// <summary>
        /// Created once and kept for the life of the process. Its first creation is one of the two
        /// cases that make Create subscribe the agent.
        /// </summary>
        private static AgentServiceCallback _agentServiceCallback = null;
        /// <summary>
        /// _agentGuid contains the GUID of this agent.
        /// </summary>
        public static Guid _agentGuid = Guid.Empty;
        /// <summary>
        /// One-shot timer (AutoReset false) created by the first Create. Each tick restarts it only
        /// after its own work is done, and ReInitialize restarts it after Disconnect stopped it.
        /// </summary>
        private static Timer _timer = null;
        /// <summary>
        /// Counts 3-second ticks and is reset at 10, so a status pass runs roughly every 30
        /// seconds.
        /// </summary>
        private static int timerPass = 0;
        /// <summary>
        /// Counts status passes since the last heartbeat and is compared against pingRate.
        /// </summary>
        private static int pingPass = 0;
        /// <summary>
        /// Heartbeat interval measured in 30-second status passes, which is PingRateInMinutes times
        /// 2. Zero or a negative value disables the heartbeat, because OnElapsedTime requires
        /// pingRate &gt; 0.
        /// </summary>
        private static int pingRate = 0;
        /// <summary>
        /// The latestRecorded value seen on the last pass that did a full query. SendUpdatedReports
        /// compares it with the current values to skip passes where nothing changed.
        /// </summary>
        private static int _latestDetected = 0;
        /// <summary>
        /// Start time of a job that was reported as started but has no end time yet. While it is
        /// nonzero, each pass goes to HandlePendingCompleted instead of scanning for new jobs.
        /// </summary>
        private static int _activeJobId = 0;

        /// <summary>
        /// Holds WCF jobID for _activeJobId.  Required for restore jobstate updates.
        /// </summary> 
        public static long _activeMapId = 0;


        /// <summary>
        /// Server-side job history ID returned by ReportNewJobStatus. A value of 0 makes the
        /// completed, failed and log reports skip their server calls.
        /// </summary>
        private static long _currentJobHistoryID = 0;

        /// <summary>
        /// Reread from the LogDiagnostics app setting on every Create, and used to enable extra log
        /// lines.
        /// </summary>
        public static bool _logDiagnostics = false;

        /// <summary>
        /// Guards the shared connection and counters. Monitor locks are re-entrant, so
        /// OnElapsedTime can call Create while already holding this lock.
        /// </summary>
        private static readonly Object thisLock = new Object();

        /// <summary>
        /// Last engine availability sent to the server. A new report goes out only on a first run
        /// or when the freshly checked value differs from this one.
        /// </summary>
        private static bool bIsBackupClientServiceAvailable = false;

        /// <summary>
        /// Tears the connection down and rebuilds it. The aborted client is Closed, so Create
        /// replaces it, subscribes again and reports status as a first run.
        /// </summary>
        public static void ReInitialize()
        {
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Reinitialize connection to Management Service.");
            Disconnect();
            Create();
            // Disconnect stopped the timer, so it is started again here.
            if (_timer != null)
                _timer.Start();
        }

        public static void Disconnect()
        {
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Disconnect from Management Service.");
            // Holding the lock keeps the teardown from interleaving with a tick or with a Create
            // running on another thread.
            lock (thisLock)
            {
                if (_timer != null)
                    _timer.Stop();

                if (_agentServiceClient != null)
                {
                    try
                    {
                        // Unsubscribe is skipped on a faulted channel. Any failure is logged, and
                        // the client is aborted in finally either way, which moves it to Closed.
                        if (_agentServiceClient.State != CommunicationState.Faulted)
                        {
                            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Unsubscribe from Management Service.");
                            _agentServiceClient.Unsubscribe(_agentGuid);
                        }
                    }
                    catch (Exception ex)
                    {
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(ex.ToString());
                    }
                    finally { _agentServiceClient.Abort(); }
                }
            }
        }

        /// <summary>
        /// Read configuration from the config file, using defaults if not present or improperly formatted
        /// </summary>
        private static void ReadConfigSettings()
        {
            // oldValue holds the previous rate, already doubled, so the finally block compares it
            // against the new value times 2.
            int oldValue = pingRate;

            try
            {
                // Reset first, so a missing, non-numeric or unreadable setting leaves the
                // heartbeat disabled at 0.
                pingRate = 0;
                string v = ConfigurationManager.AppSettings["PingRateInMinutes"];
                if(!string.IsNullOrEmpty(v))
                {
                    int intSetting = 0;
                    if (int.TryParse(v,out intSetting))
                    {
                        pingRate = intSetting;
                    } else
                    {
                        Logger.Write(String.Format("PingRateInMinutes not proper format, need digits but found {0}",v));
                    }
                }
            }
            catch(ConfigurationErrorsException ce2)
            {
                Logger.Write(String.Format("Exception getting value for PingRateInMinutes: {0}",ce2.ToString()));
            }
            finally
            {
                // Both sides of this comparison are doubled values. For example, rereading 3 gives
                // an oldValue of 6 and 3*2 = 6, so nothing is logged; changing the setting to 5
                // logs "5 minutes".
                if (oldValue != pingRate*2)
                {
                    Logger.Write(String.Format("PingRate interval set to {0} minutes", pingRate));
                }

                // pingRate is expressed in minutes, so 3 is 3 minutes.  ReportStatus() timer runs every 30 seconds, starting at 3 seconds.  
                // pingRate counter is incremented once per pass of ReportStatus(), so multiply by 2
                pingRate = pingRate * 2;
            }

            bool oldLogDiagValue = _logDiagnostics;
            try
            {
                // Reset to false, so an absent value turns diagnostics off. Boolean.TryParse also
                // writes false into the field when parsing fails.
                _logDiagnostics = false;
                string v = ConfigurationManager.AppSettings["LogDiagnostics"];
                if (!string.IsNullOrEmpty(v))
                {
                    if(!Boolean.TryParse(v,out _logDiagnostics))
                    {
                        Logger.Write(String.Format("LogDiagnostics value does not have proper format, need \"true\" or \"false\", but found {0}",v));
                    }
                }
            }
            catch (ConfigurationErrorsException ce2)
            {
                Logger.Write(String.Format("Exception getting value for LogDiagnostics: {0}", ce2.ToString()));
            }
            finally
            {
                if(oldLogDiagValue != _logDiagnostics)
                {
                    string s = _logDiagnostics ? "on" : "off";
                    Logger.Write(String.Format("LogDiagnostics turned {0} ", s));
                }
            }

        }

        /// <summary>
        /// Can be called repeatedly. Each part of the connection is replaced only when it is
        /// missing, Faulted or Closed, and an intact connection just gets a KeepConnection call.
        /// </summary>
        public static AgentServiceClient Create()
        {
            // This check sees the value left by the previous call, because the settings are only
            // reread on the next line.
            if(_logDiagnostics)
            {
                Logger.Write("Create the AgentServiceClient object and check Management Server access.");
            }

            // Runs outside the lock, so the config reads do not hold up ticks or fault handlers.
            ReadConfigSettings();

            lock (thisLock)
            {
                // Set when the callback is new or the client was rebuilt. A new client must
                // subscribe again, while an intact one only needs KeepConnection.
                bool reinitializeWebService = false;

                if (_agentServiceCallback == null)
                {
                    reinitializeWebService = true;
                    _agentServiceCallback = new AgentServiceCallback();
                }
                if (_instanceContext == null || _instanceContext.State == CommunicationState.Faulted || _instanceContext.State == CommunicationState.Closed)
                {
                    // Abort discards the faulted or closed context without waiting. The
                    // replacement gets its own Faulted handler.
                    if (_instanceContext != null) _instanceContext.Abort();

                    _instanceContext = new InstanceContext(_agentServiceCallback);
                    _instanceContext.Faulted += new EventHandler(OnInstanceContext_Faulted);
                }
                if (_agentServiceClient == null || _agentServiceClient.State == CommunicationState.Faulted || _agentServiceClient.State == CommunicationState.Closed)
                {
                    reinitializeWebService = true;

                    if (_agentServiceClient != null) _agentServiceClient.Abort();

                    // When set, this app setting holds the path of a separate config file that
                    // supplies the client endpoint and binding.
                    string configAppSetting = ConfigurationManager.AppSettings["ManagementServer.Agent.Service.exe.config"];
                    // If a custom .config file is provided, load values (binding and identity) from that
                    // instead of using values baked into windows service exe.
                    if (!String.IsNullOrEmpty(configAppSetting))
                    {
                        ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                        fileMap.ExeConfigFilename = configAppSetting;

                        Configuration config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

                        ServiceModelSectionGroup serviceModelSectionGroup = config.GetSectionGroup("system.serviceModel") as ServiceModelSectionGroup;
                        Binding binding = null;
                        EndpointAddress endpointAddress = null;
                        string bindingConfig = null;
                        // Only the client endpoint named "AgentService" is used. Its address,
                        // identity and headers form the EndpointAddress, and its
                        // bindingConfiguration name selects the binding looked up below.
                        foreach (ChannelEndpointElement channelEndpointElement in serviceModelSectionGroup.Client.Endpoints)
                        {
                            if (channelEndpointElement.Name == "AgentService")
                            {
                                endpointAddress = new EndpointAddress(channelEndpointElement.Address, GetIdentity(channelEndpointElement.Identity), channelEndpointElement.Headers.Headers);
                                bindingConfig = channelEndpointElement.BindingConfiguration;
                                break;
                            }
                        }
                        foreach (BindingCollectionElement bindingCollection in serviceModelSectionGroup.Bindings.BindingCollections)
                        {
                            // Every configured binding of each collection is checked for the
                            // matching name.
                            foreach (IBindingConfigurationElement configElement in bindingCollection.ConfiguredBindings)
                            {
                                if (configElement.Name == bindingConfig)
                                {
                                    // The collection's BindingType is created through its
                                    // parameterless constructor, and the named element's settings
                                    // are copied onto it. The outer break then stops the search at
                                    // the first match.
                                    binding = (Binding)Activator.CreateInstance(bindingCollection.BindingType);
                                    binding.Name = configElement.Name;
                                    configElement.ApplyConfiguration(binding);
                                    break;
                                }
                            }
                            if (binding != null)
                                break;
                        }
                        _agentServiceClient = new AgentServiceClient(_instanceContext, binding, endpointAddress);
                    }
                    else
                        _agentServiceClient = new AgentServiceClient(_instanceContext);

                    // A fault on the channel runs Create again on the faulting thread, and Create
                    // rebuilds the client because it is now Faulted.
                    _agentServiceClient.InnerChannel.Faulted += new EventHandler(OnChannel_Faulted);

                }
                if (reinitializeWebService)
                {
                    Logger.Write("(Re-)Initialized WebService.");

                    // Subscribing comes first, so _agentGuid is set before the status report and
                    // all later server calls that pass it.
                    GetAgentId();

                    // Passing true forces the availability report and the one-time client-details
                    // upload.
                    ReportBackupClientServiceStatus(reinitializeWebService);

                    // Monitor the backup client's Backup Policies
                    Monitor.MonitorBackupPolicies();
                    CallbackSupport.SetEvalStarted();
                }
                else
                    _agentServiceClient.KeepConnection(_agentGuid);

                // The timer is created only once. Later calls to Create leave it alone.
                if (_timer == null)
                {
                    _timer = new System.Timers.Timer();
                    _timer.Elapsed += new ElapsedEventHandler(OnElapsedTime);
                    // Set to 3000 ms and one-shot. OnElapsedTime restarts it at the end of each
                    // tick.
                    _timer.Interval = 3000;
                    _timer.AutoReset = false;
                    _timer.Start();
                }

                return _agentServiceClient;

            }
        }

        // convenience routine to see if agent is up and connected
        public static bool GetServiceAvailability()
        {
            // Returns true only if KeepConnection completes. Any exception, including the
            // NullReferenceException raised when Create has never run, yields false.
            bool up = false;                
            try
            {
                _agentServiceClient.KeepConnection(_agentGuid);
                up = true;

            }
            catch { 
            }

            return up;
        }


        private static void OnInstanceContext_Faulted(object sender, EventArgs e)
        {
            // Runs on the thread that raises the event. Create then takes thisLock and rebuilds
            // only the parts that are Faulted or Closed.
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Instance context faulted.");
            AgentServiceClientFactory.Create();
        }

        private static void OnChannel_Faulted(object sender, EventArgs e)
        {
            // Same recovery path as the instance-context handler: Create replaces the faulted
            // client and subscribes again.
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Connection to Management Service has been terminated.  Inner channel faulted.");
            AgentServiceClientFactory.Create();
        }

        private static EndpointIdentity GetIdentity(IdentityElement element)
        {
            // Uses the first identity attribute that was set explicitly in config, checked in the
            // order upn, spn, dns, rsa, certificate; a ValueOrigin of Default means the attribute
            // was absent. The result is null when none is set, so the endpoint address carries no
            // explicit identity.
            EndpointIdentity result = null;
            var properties = element.ElementInformation.Properties;
            if (properties["userPrincipalName"].ValueOrigin != PropertyValueOrigin.Default)
            {
                result = EndpointIdentity.CreateUpnIdentity(element.UserPrincipalName.Value);
            }
            else if (properties["servicePrincipalName"].ValueOrigin != PropertyValueOrigin.Default)
            {
                result = EndpointIdentity.CreateSpnIdentity(element.ServicePrincipalName.Value);
            }
            else if (properties["dns"].ValueOrigin != PropertyValueOrigin.Default)
            {
                result = EndpointIdentity.CreateDnsIdentity(element.Dns.Value);
            }
            else if (properties["rsa"].ValueOrigin != PropertyValueOrigin.Default)
            {
                result = EndpointIdentity.CreateRsaIdentity(element.Rsa.Value);
            }
            else if (properties["certificate"].ValueOrigin != PropertyValueOrigin.Default)
            {
                X509Certificate2Collection supportingCertificates = new X509Certificate2Collection();
                // The certificate value is base64-encoded. After import, the first certificate
                // becomes the primary identity and the rest are passed as supporting certificates;
                // an empty collection throws.
                supportingCertificates.Import(Convert.FromBase64String(element.Certificate.EncodedValue));
                if (supportingCertificates.Count == 0)
                {
                    throw new InvalidOperationException("UnableToLoadCertificateIdentity");
                }
                X509Certificate2 primaryCertificate = supportingCertificates[0];
                supportingCertificates.RemoveAt(0);
                result = EndpointIdentity.CreateX509CertificateIdentity(primaryCertificate, supportingCertificates);
            }
            return result;
        }

        private static void GetAgentId()
        {           
            // Subscribes with the GUID saved in the registry and the machine name, then saves the
            // GUID the server returns. Any failure, including a malformed saved GUID that makes
            // the Guid constructor throw, is logged and leaves _agentGuid unchanged.
            Logger.Write("Entering GetAgentId().");

            try
            {
                string targetValue = RegistryHelper.RegReadValue("Identity");
                Guid targetGuid;
                // An empty registry value means no identity has been saved yet, so Guid.Empty is
                // sent to the server.
                if (targetValue.Length == 0)
                {
                    targetGuid = Guid.Empty;
                }
                else
                {
                    targetGuid = new Guid(targetValue);
                }
                Logger.Write("Subscribe to Management Service.");
                _agentGuid = _agentServiceClient.Subscribe(targetGuid, Environment.MachineName);

                // An empty reply is never written, so the next subscription again sends whatever
                // value was saved before.
                if (_agentGuid == Guid.Empty)
                {
                    Logger.Write("ALERT: Guid assigned as empty, so no write to registry performed.");
                }
                else
                {
                    // The registry is written only when the value is new or differs from what was
                    // saved, so an unchanged GUID causes no write.
                    if (targetValue.Length == 0 || targetGuid != _agentGuid)
                    {
                        RegistryHelper.RegWriteValue("Identity", _agentGuid.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Exception calling ManageID().\r\nError:{0}", ex.Message));
                Logger.Write(" _agentGuid = " + _agentGuid.ToString()); 
            }

            Logger.Write("Leaving GetAgentId().");
        }

        /// <summary>
        /// Event handler called on every timer tick; status is reported every 10th pass.
        /// </summary>
        public static void OnElapsedTime(object source, ElapsedEventArgs e)
        {
            lock (thisLock)
            {
                // Ten 3-second ticks make one status pass, roughly every 30 seconds.
                timerPass++;
                if (timerPass >= 10)
                {
                    timerPass = 0;
                   
                    ReportBackupClientServiceStatus(false);
                   
                    if (pingRate > 0)
                    {
                        // The post-increment compares the old count. With pingRate 6, the
                        // heartbeat runs on the pass where pingPass was already 6, and the count
                        // then restarts at 0.
                        if (pingPass++ >= pingRate)
                        {
                             try
                                {
                                pingPass = 0;
                                   
                                // The heartbeat goes through Create, which repairs a broken
                                // connection or sends KeepConnection, and then asks the server for
                                // the last reported job time. Getting a reply shows the call went
                                // through.
                                AgentServiceClient client = AgentServiceClientFactory.Create();
                                System.Nullable<System.DateTime> ping = client.GetLastReportedJobHistoryDateTime(_agentGuid);

                                if (_logDiagnostics)
                                {
                                    Logger.Write(String.Format("Sent a heartbeat to the Management Server at {0}", System.DateTime.Now.ToShortTimeString()));
                                }
                            }
                            catch (Exception err)
                            {
                                Logger.Write(String.Format("Exception sending a heartbeat to the Management Server at {0} Error = {1}", System.DateTime.Now.ToShortTimeString(), err.ToString()));
                            }

                        }
                    }
                }
            }
            // Restarted outside the lock. Because AutoReset is false, no further tick happens
            // without this call.
            _timer.Start();
        }

        /// <summary>
        /// reports service status for backup client.
        /// </summary>
        private static void ReportBackupClientServiceStatus(bool isFirstRun)
        {
            // InitCore decides whether the engine is active at all, and the ping below confirms it
            // before anything is reported.
            bool isActive = InitCore();

            try
            {
                if (isActive)
                {
                    // See if the engine is available via check
                    nsc.pEngine.Ctl_Ping();
                }
            }
            catch
            {
                // On a ping failure the method returns before any report, so
                // bIsBackupClientServiceAvailable keeps its last value and no job reports are
                // attempted on this pass.
                isActive = false;
                Logger.Write(">>>Ping detected the engine has shut down<<<");
                nsc.InvalidateObjects();
                Logger.Write("");
                return;
            }
            try
            {
                // only send when running for the first time or the status has changed
                if (isFirstRun || isActive != bIsBackupClientServiceAvailable)
                {
                    bIsBackupClientServiceAvailable = isActive;
                    Logger.Write(string.Format("Reporting new or changed backup engine service status to the server: value = {0}", bIsBackupClientServiceAvailable.ToString()));
                    _agentServiceClient.ReportNsServiceStatus(_agentGuid, bIsBackupClientServiceAvailable);
                    // OS details and the engine's build and version fields are sent only on a
                    // first run, which Create requests after every (re)subscription.
                    if (isFirstRun)
                    {
                        OSInfo os = new OSInfo();
                        int build;
                        string clientVersion, buildDate, buildTime, clientLabel;
                        nsc.pEngine.cmc_GetClientDetail(out build, out clientVersion, out buildDate, out buildTime, out clientLabel);
                        _agentServiceClient.ReportBackupClientDetails(_agentGuid, os.PlatformId, os.Name, os.Edition, os.ServicePack, os.Architecture, os.Version.ToString(), clientVersion, buildDate, buildTime, clientLabel, build);
                    }
                }

                // Job reports are attempted only while the last reported availability is true.
                if (bIsBackupClientServiceAvailable)
                {
                    SendUpdatedReports(isFirstRun);
                }
            }
            catch
            {
                Logger.Write("Error getting backup client detail");
                Logger.Write("");
            }
        }

        private static bool InitCore()
        {
            String msg;
            bool isActive = false;
            // Returns true only when nsc.InitObjects() returns true. A false return or an
            // exception is written to the logger and to the Windows event log, and yields false.
            try
            {
                if (!nsc.InitObjects())
                {
                    msg = "Error running NsCore:InitObjects()";
                    Logger.Write(msg);
                    System.Diagnostics.EventLog eventLog = new System.Diagnostics.EventLog();
                    eventLog.WriteEntry(msg);
                }
                else
                {
                    isActive = true;
                }
            }
            catch (Exception ex)
            {
                msg = string.Format("Error calling NsCore:InitObjects() : {0}", ex.ToString());
                Logger.Write(msg);
                try
                {
                    System.Diagnostics.EventLog eventLog = new System.Diagnostics.EventLog();
                    eventLog.WriteEntry(msg);
                }
                catch (Exception logEx)
                {
                    Logger.Write(logEx.ToString());
                }
            }

            return isActive;
        }

        private static void SendUpdatedReports(bool isFirstRun)
        {
            // The two GetLatestRecorded values and _latestDetected decide whether this pass has
            // anything new to report.
            RawCalls rawCalls = new RawCalls();
            int latestRecorded = rawCalls.GetLatestRecorded(false);
            int latestKnown = rawCalls.GetLatestRecorded(true);

            // A job left open by an earlier pass is settled first. No new jobs are scanned until
            // HandlePendingCompleted clears it.
            if (_activeJobId != 0)
            {
                HandlePendingCompleted(latestKnown);
                return;
            }

            // Skips the server query when the two counters match each other and also match the
            // value seen on the last full pass. Any difference leads to a full query.
            if (latestKnown == latestRecorded && _latestDetected == latestRecorded) // only send new reports to server
            {
                return;
            }

            _latestDetected = latestRecorded;
            try
            {
                // Get the last reported (in UTC) job history from the server and convert to job id format
                int lastReported = 0;
                // Epoch time is 19700101 00:00:00 UTC
                DateTime epoch = new DateTime(1970, 1, 1);
                // Example: a last report at 1970-01-02 00:00 gives lastReported = 86400. A null
                // reply, which covers no prior report or a failed call, leaves it at 0.
                var lastReportedDateTime = GetLastReportedJobHistoryDateTime();
                if (lastReportedDateTime.HasValue)
                    lastReported = (int)(lastReportedDateTime.Value - epoch).TotalSeconds;

                List<JobStates> jobs = new List<JobStates>();
                if (!rawCalls.GetJobStatus(lastReported, ref jobs, isFirstRun))
                {
                    return;
                }

                foreach (JobStates job in jobs)
                {
                    DateTime dt = nsc.LongToDateTime(job.starttime);

                    string jobName;
                    if (string.IsNullOrEmpty(job.jobName))
                    {
                        jobName = string.Empty;
                    }
                    else
                    {               
                        jobName = job.jobName.Trim();
                    }
                    // Any type string other than "Backup" or "Restore" falls back to Backup.
                    JobType jobType = JobType.Backup;
                    switch (job.jobTypeStr)
                    {
                        case "Backup": jobType = JobType.Backup; break;
                        case "Restore": jobType = JobType.Restore; break;
                        default: // handle uncaught enums
                            break;
                    }
                    Logger.Write(string.Format("Calling ReportNewJobStatus using jobName {0} with dt = {1}", jobName, dt));
                    // Sets _currentJobHistoryID for this job. If the call fails the ID becomes 0,
                    // and the outcome and log reports below are skipped.
                    ReportNewJobStatus(dt, jobName, jobType);

                    // A job with no end time is remembered as active and the loop stops, leaving
                    // later jobs for the passes after it is settled. Without a history ID the job
                    // falls through to the failed path, and that report is skipped because the ID
                    // is 0.
                    if (job.endtime == 0 && _currentJobHistoryID != 0)
                    {
                        _activeJobId = job.starttime;
                        _activeMapId = _currentJobHistoryID;
                        Logger.Write(string.Format("ACTIVE JOB DETECT: Handling startime with zero endtime  (WCF-jobID: {0}) with dt = {1}", _currentJobHistoryID, dt));

                        break;
                    }
                    dt = nsc.LongToDateTime(job.endtime);

                    // Success requires both the succeeded flag and a positive end time; anything
                    // else is reported as failed.
                    if (job.succeeded && job.endtime > 0)
                    {
                        Logger.Write(string.Format("Calling ReportCompletedJobStatus (WCF-jobID: {0}) with dt = {1}", _currentJobHistoryID, dt));
                        ReportCompletedJobStatus(dt);
                    }
                    else
                    {
                        Logger.Write(string.Format("Calling ReportFailedJobStatus (WCF-jobID: {0}) with dt = {1}", _currentJobHistoryID, dt));
                        ReportFailedJobStatus(dt);
                    }

                    // now the log
                    String logpath = string.Format("{0}\\{1}.txt", job.logpath, job.jobIdHex);

                    // The log file is looked for in the job's log directory, named after its hex
                    // job ID with a .txt extension.
                    SendLog(logpath);

                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Exception running GetJobStatus: {0}", ex.ToString()));
            }
        }

        // maximum log size that can be sent to the Server.
        private static void SendLog(String logpath)
        {

            // Files larger than 32,500,000 bytes are replaced by a short UTF-16 notice, keeping
            // the upload under maxsize; smaller files are sent byte for byte. A missing file is
            // only logged.
            if (System.IO.File.Exists(logpath))
            {
                long maxsize = 32500000; // allow some room for http header.  a little fuzzy because of boundary space. 
                System.IO.FileInfo fi = new System.IO.FileInfo(logpath);
                byte[] logData;
                if (fi.Length > maxsize)
                {
                    string converted = "Logsize has exceeded the maximum allowed.";
                    logData = System.Text.Encoding.Unicode.GetBytes(converted);
                }
                else
                {
                    logData = System.IO.File.ReadAllBytes(logpath);
                }
                Logger.Write(string.Format("Calling SendBackupLog (WCF-jobID: {0}) using file: {1}", _currentJobHistoryID, logpath));
                SendBackupLog(logData);
            }
            else
            {
                Logger.Write(string.Format("Can't send log because it doesn't exist: {0}", logpath));
            }
        }

        /// <summary>
        /// Reports the outcome of the active job once the engine has recorded it, or as failed
        /// when no record exists or a newer job has been detected.
        /// </summary>
        /// <param name="latestKnown"></param>
        private static void HandlePendingCompleted(int latestKnown)
        {
           
            // Queries entries keyed by the active job's start time through cmc_GetLogDbxEntry.
            // Each queried value is read from cachecount.
            bool completed = false;
            bool sent = false;

            DateTime dt;

            int idx = _activeJobId;
            int endtime = 0;
            String key = "endtime";
            String result;
            String cachecount;
            int thatvalue = 0;
            nsc.pEngine.cmc_GetLogDbxEntry(ref idx, ref endtime, key, out result, out cachecount);
            // An empty endtime value means no record exists for the job. It is reported as failed
            // at its start time and then cleared, and no log is sent because sent stays false.
            if (cachecount.Length == 0)
            {
                completed = true;
                // The saved history ID is copied back into _currentJobHistoryID, because the
                // outcome and log calls read only that field.
                _currentJobHistoryID = _activeMapId;
                
                dt = nsc.LongToDateTime(_activeJobId);
                Logger.Write(string.Format("PendingCompleted() No corresponding jobId record found, reporting job completed as failed: -Handler1-  (WCF-jobID: {0}) with dt = {1}", _currentJobHistoryID, dt));
                ReportFailedJobStatus(dt);  // reporting any way
            }
            else
            {
                // A non-numeric value leaves thatvalue at 0, which is treated the same as an end
                // time of 0: the job is still running.
                Int32.TryParse(cachecount, out thatvalue);
            }
            // A positive end time settles the job. An errors value of "0" reports it as completed,
            // and any other value reports it as failed; both are stamped with the end time.
            if (thatvalue > 0)
            {
                completed = true;

                key = "errors";
                nsc.pEngine.cmc_GetLogDbxEntry(ref idx, ref endtime, key, out result, out cachecount);

                _currentJobHistoryID = _activeMapId;
                dt = nsc.LongToDateTime(thatvalue);
                if (cachecount == "0")
                {
                    Logger.Write(string.Format("PendingCompleted() Reporting job completed as successfully: -Handler2A- (WCF-jobID: {0}) with dt = {1}", _currentJobHistoryID, dt));
                    ReportCompletedJobStatus(dt);
                }
                else
                {
                    Logger.Write(string.Format("PendingCompleted() Reporting job completed as failed: -Handler2B-  (WCF-jobID: {0}) with dt = {1}", _currentJobHistoryID, dt));
                    ReportFailedJobStatus(dt);
                }
                sent = true;
                

            }

            // A job still without an end time is given up once latestKnown exceeds its start time.
            // Otherwise it stays active and is checked again on the next status pass.
            if (!completed && (latestKnown > _activeJobId))
            {
                completed = true;
                // if here, we haven't captured endtime; so send to server as failed.

                _currentJobHistoryID = _activeMapId;
                dt = nsc.LongToDateTime(_activeJobId);
                Logger.Write(string.Format("PendingCompleted() Newer job detected, so reporting job completed as failed: -Handler3-  (WCF-jobID: {0}) with dt = {1}", _currentJobHistoryID, dt));
                ReportFailedJobStatus(dt);
                sent = true;
                

            }

            // The log path is rebuilt as logpath\starttimehex.txt from two more entries. This
            // happens before the IDs are cleared, because SendBackupLog needs
            // _currentJobHistoryID.
            if (sent)
            {
                // now the log
                key = "logpath";
                nsc.pEngine.cmc_GetLogDbxEntry(ref idx, ref endtime, key, out result, out cachecount);
                String logpath = cachecount;
                key = "starttimehex";
                nsc.pEngine.cmc_GetLogDbxEntry(ref idx, ref endtime, key, out result, out cachecount);
                String jobname = cachecount;
                String sendpath = string.Format("{0}\\{1}.txt", logpath, jobname);

                SendLog(sendpath);

            }

            // Clearing _activeJobId lets the next pass scan for new jobs again. Resetting
            // _activeMapId and _currentJobHistoryID keeps a stale ID from being used for later
            // reports.
            if (completed)
            {
                _activeJobId = 0;
                _activeMapId = 0;
                _currentJobHistoryID = 0;
            }
        }


        /// <summary>
        /// Obtains the last job reported, as recorded in the registry.
        /// 
        /// Called at the job level; not granular.
        /// </summary>
        /// <returns></returns>
        private String GetLatestJobReported()
        {
            // Returns the registry's LatestReported value, or an empty string when the read
            // throws.
            string returnID = "";
            Logger.Write("Entering GetLatestJobReported().");

            try
            {
                returnID = RegistryHelper.RegReadValue("LatestReported");
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("Exception calling GetLatestJobReported().\r\nError:{0}", ex.ToString()));
            }

            if (returnID.Length == 0)
            {
                Logger.Write("Leaving GetLatestJobReported() and returning an empty value (should mean no value recorded yet)");
            }
            else
            {
                Logger.Write(string.Format("Leaving GetLatestJobReported() and returning '{0}'", returnID));
            }
            return returnID;
        }

        /// <summary>
        /// Write new 'latest job reported' to registry.
        /// Called at the job level; not granular.
        /// </summary>
        /// <param name="jobId"></param>
        private void PutLatestJobReported(String jobId)
        {
            Logger.Write("Entering PutLatestJobReported().");

            // Failures are logged and not rethrown, so callers get no sign of a failed write.
            try
            {
                RegistryHelper.RegWriteValue("LatestReported", jobId);
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("Exception calling PutLatestJobReported().\r\nError:{0}", ex.ToString()));
            }

            Logger.Write("Leaving PutLatestJobReported().");
        }


        private static void ReportNewJobStatus(DateTime startDateTime, String jobName, JobType jobType)
        {
            // Creates a job-history entry on the server and keeps its ID in _currentJobHistoryID
            // for the outcome and log reports that follow. ToUniversalTime treats a DateTime whose
            // Kind is not Utc as local time.
            bool success = true;
            try
            {
                _currentJobHistoryID = _agentServiceClient.ReportNewJobHistory(_agentGuid, jobType, jobName, startDateTime.ToUniversalTime());
            }
            catch (Exception ex)
            {
                success = false;
                _currentJobHistoryID = 0;
                Logger.Write(string.Format("Exception running ReportNewJobStatus (jobName = {0}, startDateTimeUTC = {1}) : {2}", jobName, startDateTime.ToUniversalTime(), ex.ToString()));
            }

            if (success)
            {
                Logger.Write(string.Format("Leaving ReportNewJobStatus using jobName {0} with WCF-jobID set to {1}", jobName, _currentJobHistoryID));
            }
        }

        private static void ReportCompletedJobStatus(DateTime completedDateTime)
        {
            // Both outcome reports and the log upload need a history ID. A value of 0 means
            // ReportNewJobStatus failed or no job is current.
            if (_currentJobHistoryID == 0)
            {
                Logger.Write("Not executing ReportCompletedJobStatus() because _currentJobHistoryID is '0'");
                return;
            }
            try
            {

                _agentServiceClient.UpdateJobHistory(_agentGuid, _currentJobHistoryID, JobStatus.Completed, completedDateTime.ToUniversalTime());

            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Exception running ReportCompletedJobStatus: {0}", ex.ToString()));
            }
        }

        private static void ReportFailedJobStatus(DateTime failedDateTime)
        {
            if (_currentJobHistoryID == 0)
            {
                Logger.Write("Not executing ReportFailedJobStatus() because _currentJobHistoryID is '0'");
                return;
            }
            try
            {
                // Same UpdateJobHistory call as the completed report, with JobStatus.Failed and
                // the given time converted to UTC.
                _agentServiceClient.UpdateJobHistory(_agentGuid, _currentJobHistoryID, JobStatus.Failed, failedDateTime.ToUniversalTime());
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Exception running ReportFailedJobStatus: {0}", ex.ToString()));
            }
        }

        private static void SendBackupLog(byte[] backupLog)
        {
            if (_currentJobHistoryID == 0)
            {
                Logger.Write("Not executing SendBackupLog() because _currentJobHistoryID is '0'");
                return;
            }
            try
            {
                // Attaches the log bytes to the current job-history entry. Errors are logged only,
                // so the caller continues either way.
                _agentServiceClient.UpdateBackupLog(_agentGuid, _currentJobHistoryID, backupLog);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Exception running SendBackupLog: {0}", ex.ToString()));
            }
        }

        private static DateTime? GetLastReportedJobHistoryDateTime()
        {
            try
            {
                // Returns null on any error, which SendUpdatedReports treats like having no prior
                // report, giving lastReported = 0.
                return _agentServiceClient.GetLastReportedJobHistoryDateTime(_agentGuid);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Exception running GetLastReportedJobHistory: {0}", ex.ToString()));
                return null;
            }
        }
        public static void ReportjobStopped(DateTime stoppedDateTime)
        {
            try
            {
                // Uses _activeMapId rather than _currentJobHistoryID, so the stopped status
                // targets the job history entry saved for the job that HandlePendingCompleted is
                // tracking.
                _agentServiceClient.UpdateJobHistory(_agentGuid, _activeMapId, JobStatus.Stopped, stoppedDateTime.ToUniversalTime());
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Exception running ReportJobStopped: {0}", ex.ToString()));
            }
        }

    }
}
