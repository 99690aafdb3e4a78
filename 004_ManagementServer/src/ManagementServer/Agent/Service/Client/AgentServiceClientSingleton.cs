using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Text;
using System.Timers;
using ALVONO;
using LogTransforms;
using ManagementServer.Agent.Service.AgentService;
using Microsoft.Extensions.DependencyInjection;
using WindowsAPI;

namespace ManagementServer.Agent.Service.Client
{
    //---------------------------------------------------------------------------
    /// <summary>
    /// A singleton that creates, maintains, utilizes and destroys its single instance of the agent <see cref="AgentServiceClient">web
    /// service client</see>.
    /// </summary>
    public class AgentServiceClientSingleton
    {
        /// <summary>
        /// Double-checked creation reads this field outside the lock, so it is volatile to keep
        /// other threads from seeing a half-built instance.
        /// </summary>
        private static volatile AgentServiceClientSingleton instance;
        /// <summary>
        /// This one lock guards instance creation, the WCF client, the timer and the job-tracking
        /// fields, so every path that touches them runs serialized.
        /// </summary>
        private static readonly object ThisLock = new object();

        private readonly ILogger logger;
        private readonly IDeviceManager deviceManager;
        private readonly ICallbackSupport callbackSupport;
        private readonly IMonitor monitor;
        private readonly IBackupClientService backupClientService;
        private readonly AgentService.IAgentServiceCallback agentServiceCallback;
        private readonly IRawCalls rawCalls;

        private AgentServiceClientWrapper agentServiceClient;
        private InstanceContext instanceContext;

        private Timer timer;

        private int timerPass;
        private int pingPass;
        private int pingRate;

        /// <summary>
        /// Holds the GetLatestRecorded(false) value seen at the end of the last full scan, so an
        /// unchanged log can be skipped on the next pass.
        /// </summary>
        private int latestDetected; /* Last job start detected */

        //the following are set and Pending... is called if a job is in progress that will end later
        private int activeJobId;
        /// <summary>
        /// Zero means no server-side job record is known; ReportJobStatus and SendBackupLog send
        /// nothing while it is zero.
        /// </summary>
        private long currentJobHistoryId; /* WCF-handle unique per job */

        /// <summary>
        /// Starts false, so the first successful Ping on a later pass counts as a change and is
        /// reported.
        /// </summary>
        private bool isBackupClientServiceAvailable;

        //---------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="AgentServiceClientSingleton" /> class.
        /// </summary>
        /// <param name="logger">An instance of the application logging interface.</param>
        /// <param name="deviceManager">An instance of the device communications interface.</param>
        /// <param name="callbackSupport">An instance of the callback interface.</param>
        /// <param name="monitor">An instance of the monitor interface.</param>
        /// <param name="backupClientService">An instance of the backup client service interface.</param>
        /// <param name="agentServiceCallback">An instance of the web service callback class.</param>
        private AgentServiceClientSingleton(ILogger logger, IDeviceManager deviceManager, ICallbackSupport callbackSupport,
            IMonitor monitor, IBackupClientService backupClientService, AgentService.IAgentServiceCallback agentServiceCallback,
            IRawCalls rawCalls)
        {
            this.monitor = monitor;
            this.logger = logger;
            this.deviceManager = deviceManager;
            this.callbackSupport = callbackSupport;
            this.backupClientService = backupClientService;
            this.agentServiceCallback = agentServiceCallback;
            this.rawCalls = rawCalls;
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the application-logging interface.
        /// </summary>
        public static ILogger Logger { get; set; }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the device communications interface.
        /// </summary>
        public static IDeviceManager DeviceManager { get; set; }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the callback interface.
        /// </summary>
        public static ICallbackSupport CallbackSupport { get; set; }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the monitor interface.
        /// </summary>
        public static IMonitor Monitor { get; set; }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the backup client service interface.
        /// </summary>
        public static IBackupClientService BackupClientService { get; set; }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets an instance of the AgentServiceCallback class.
        /// </summary>
        public static AgentService.IAgentServiceCallback AgentServiceCallback { get; set; }

        public static IRawCalls RawCalls { get; set; }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Sets the services above from the agent's service provider.
        /// </summary>
        public static IServiceProvider ServiceProvider
        {
            set
            {
                Logger = value.GetRequiredService<ILogger>();
                DeviceManager = value.GetRequiredService<IDeviceManager>();
                CallbackSupport = value.GetRequiredService<ICallbackSupport>();
                Monitor = value.GetRequiredService<IMonitor>();
                BackupClientService = value.GetRequiredService<IBackupClientService>();
                AgentServiceCallback = value.GetRequiredService<AgentService.IAgentServiceCallback>();
                RawCalls = value.GetRequiredService<IRawCalls>();
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Gets the unique instance of the <see cref="AgentServiceClientSingleton" /> class if it does not already exist, otherwise
        /// gets the existing instance.
        /// </summary>
        public static AgentServiceClientSingleton Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (ThisLock)
                    {
                        if (instance == null)
                        {
                            // The static properties are read once, on first access, so they must
                            // be assigned before Instance is first read; setting them later does
                            // not reach the instance.
                            instance = new AgentServiceClientSingleton(Logger, DeviceManager, CallbackSupport, Monitor,
                                BackupClientService, AgentServiceCallback, RawCalls);
                        }
                    }
                }
                    
                return instance;
            }
        }

        public long ActiveMapId { get; set; }
        
        public bool LogDiagnostics { get; set; }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Tears-down and re-creates the web service.
        /// </summary>
        public void ReInitialize()
        {
            logger.Information("Reinitialize connection to Management Service.");
            // Disconnect stops the timer and aborts the client, so Create then finds a closed
            // client and goes through full re-registration.
            Disconnect();
            Create();
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Kills the web service and stops its accompanying timer.
        /// </summary>
        public void Disconnect()
        {
            logger?.Information("Disconnect from Management Service.");

            // The lock keeps a timer pass from running Create or a report while the client is
            // being torn down.
            lock (ThisLock)
            {
                if (timer != null)
                    timer.Stop();
                if (agentServiceClient != null)
                    agentServiceClient.Disconnect();
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Creates the web service singleton and timer if they do not already exist.
        /// </summary>
        /// <returns>An instance of <see cref="AgentServiceClientWrapper" />.</returns>
        public AgentServiceClientWrapper Create()
        {
            if (LogDiagnostics) logger.Information("Create the AgentServiceClient object and check Management Server access.");

            ReadConfigSettings();

            lock (ThisLock)
            {
                bool reInitialize = false;

                // A faulted or closed InstanceContext cannot be reused, so it is aborted and
                // replaced before a client is built on it.
                if (instanceContext == null || instanceContext.State == CommunicationState.Faulted ||
                    instanceContext.State == CommunicationState.Closed)
                {
                    if (instanceContext != null)
                        instanceContext.Abort();

                    instanceContext = new InstanceContext(agentServiceCallback);
                    instanceContext.Faulted += OnInstanceContextFaulted;
                }

                // The finally block starts the timer even if subscription or reporting throws, so
                // the agent keeps retrying every 30 seconds.
                try
                {
                // A new client is made only when none exists or the old one is faulted or closed;
                // that same condition sets reInitialize.
                if (agentServiceClient == null || agentServiceClient.State == CommunicationState.Faulted ||
                    agentServiceClient.State == CommunicationState.Closed)
                {
                    reInitialize = true;

                    if (agentServiceClient != null)
                        agentServiceClient.Abort();

                    // Create the WCF Client
                    agentServiceClient = AgentServiceClientWrapper.Create(instanceContext, logger);
                    // The handler only logs; recovery happens on a later timer pass, when Create
                    // sees the faulted state.
                    try
                    {
                        agentServiceClient.InnerChannel.Faulted += OnChannelFaulted;
                    }
                    catch
                    {
                        // Mono's duplex client connects as its channel is made. A client that could not
                        // connect is dropped, so a later pass makes a new one and subscribes again.
                        agentServiceClient = null;
                        throw;
                    }
                }

                    if (reInitialize)
                    {
                        const string FORMAT = "(Re-)Initialized WebService.";

                        logger.Information(FORMAT);

                        // Subscribe must run first, because every later wrapper call sends the
                        // AgentGuid it sets.
                        var agentGuid = GetAgentId();
                        callbackSupport.AgentGuid = agentGuid;

                        // Passing true forces the engine status, device list and log report to be
                        // sent even if the availability flag has not changed.
                        ReportBackupClientServiceStatus(true);

                        monitor.MonitorBackupPolicies();
                        callbackSupport.SetEvalStarted();
                    }
                    else
                    {
                        // An existing healthy client only gets a keep-alive; if that throws, the
                        // exception leaves Create after the finally starts the timer.
                        agentServiceClient.KeepConnection();
                    }
                }
                finally
                {
                    if (timer == null)
                    {
                        timer = new Timer();
                        timer.Elapsed += OnElapsedTime;
                        timer.Interval = 3000; // 3 seconds
                        // AutoReset is off and OnElapsedTime restarts the timer itself, so a slow
                        // pass cannot overlap the next one.
                        timer.AutoReset = false;
                    }
                    timer.Start();
                }
            }

            return agentServiceClient;
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Sends a keep alive transmission to the management service to tell it the agent is alive. 
        /// </summary>
        /// <returns>true if connection is okay; false otherwise</returns>
        public bool GetServiceAvailability()
        {
            bool result = false;

            try
            {
                agentServiceClient.KeepConnection();
                result = true;
            }
            catch
            {
                // noop
            }

            return result;
        }

        //---------------------------------------------------------------------------
        public void ReportJobStopped(DateTime stoppedDateTime)
        {
            try
            {                
                // The time is converted to UTC, matching the UTC end times sent in SendJobStatus.
                agentServiceClient.UpdateJobHistory2(ActiveMapId, (byte) EJobStatus.StoppedByUser, stoppedDateTime.ToUniversalTime()); // we already have the current time
            }
            catch (Exception ex)
            {
                logger.Error($"Exception running ReportJobStopped: {ex}");
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Executes the web service's UpdateDeviceStatus method.
        /// </summary>
        /// <param name="deviceIdFromCmc">Identifies target device by its unique ID.</param>
        /// <param name="deviceType">Identifies target device by its device type.</param>
        /// <param name="result">Status info to send</param>
        public void ReportDeviceStatus(long deviceIdFromCmc, int deviceType, DeviceActionResult result)
        {
            try
            {
                agentServiceClient.UpdateDeviceStatus(deviceType, deviceIdFromCmc, result.DeviceStatusType, result.DeviceStatus);
            }
            catch (Exception ex)
            {
                logger.Error($"Exception running ReportDeviceStatus: {ex}");
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Wakes the agent up, reads the heartbeat rate from the configuration file then wakes up at that rate to transmit heartbeats
        /// to the Management Server.
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="e">The <see cref="ElapsedEventArgs" /> instance containing the event data.</param>
        private void OnElapsedTime(object source, ElapsedEventArgs e)
        {
            // Create below takes the same lock again; Monitor locks are reentrant, so the call
            // does not deadlock.
            lock (ThisLock)
            {
                timerPass++;

                // The timer fires every 3 seconds, so 10 passes make 30 seconds between runs of
                // the block below.
                if (timerPass >= 10) //timer cycles very 3 seconds; run the rest of this code each 30 seconds
                {
                    timerPass = 0;

                    // If the client has timed out, re-initialize the client
                    try
                    {
                        Create();
                        ReportBackupClientServiceStatus(false);

                        if (pingRate > 0)
                        {
                            // pingRate is counted in 30-second runs; the post-increment means a
                            // heartbeat goes out every pingRate + 1 runs. For example, a setting
                            // of 5 minutes gives pingRate 10, so a heartbeat about every 5.5
                            // minutes.
                            if (pingPass++ >= pingRate)
                            {
                                pingPass = 0;
                                agentServiceClient.ReportNsServiceStatus(isBackupClientServiceAvailable);

                                if (LogDiagnostics)
                                    logger.Information("Sent a heartbeat to the Management Server at " + DateTime.Now.ToShortTimeString());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error($"Exception sending a heartbeat to the Management Server at {DateTime.Now.ToShortTimeString()} Error = {ex}");
                    }
                }
            }

            // Keep the timer going
            timer.Start();
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Reads the heartbeat and the log-diagnostics rates from the application configuration file and assigns the new values.
        /// </summary>
        private void ReadConfigSettings()
        {
            // pingRate is stored already doubled, which is why the finally block compares it to
            // the new value times two.
            int previousPingRate = pingRate;
            bool previousDiagFlag = LogDiagnostics;

            //note: pingRate will be double what is on config and doubled again after adding timer pass

            try
            {
                // It is reset first, so a missing, blank or unparseable setting turns heartbeats
                // off, because OnElapsedTime needs pingRate > 0.
                pingRate = 0;

                string val = ConfigurationManager.AppSettings["PingRateInMinutes"];

                if (!string.IsNullOrEmpty(val))
                {
                    int temp;

                    if (int.TryParse(val, out temp))
                    {
                        pingRate = temp;
                    }
                    else
                    {
                        logger.Information($"PingRateInMinutes not proper format, need digits but found {val}");
                    }
                }
            }
            catch (ConfigurationErrorsException ex)
            {
                logger.Error($"Exception getting value for PingRateInMinutes: {ex}");
            }
            finally
            {
                if (previousPingRate != pingRate * 2)
                {
                    logger.Information($"PingRate interval set to {pingRate} minutes");
                }

                // Blocks run every 30 seconds, two per minute, so the value in minutes is doubled.
                // For example, 3 becomes 6.
                pingRate *= 2; // 2 passes per minute desired
            }

            try
            {
                // Reset to false first, so a missing or invalid value turns diagnostics off on
                // each Create.
                LogDiagnostics = false;

                string val = ConfigurationManager.AppSettings["LogDiagnostics"];

                if (!string.IsNullOrEmpty(val))
                {
                    bool temp;

                    if (!bool.TryParse(val, out temp))
                    {
                        logger.Information(
                            $"LogDiagnostics value does not have proper format, need \"true\" or \"false\", but found {val}");
                    }
                    else
                    {
                        LogDiagnostics = temp;
                    }
                }
            }
            catch (ConfigurationErrorsException ex)
            {
                logger.Error($"Exception getting value for LogDiagnostics: {ex}");
            }
            finally
            {
                if (previousDiagFlag != LogDiagnostics)
                {
                    string onOff = LogDiagnostics ? "on" : "off";
                    logger.Information($"LogDiagnostics turned {onOff} ");
                }
            }
        }

        //---------------------------------------------------------------------------
        private void OnInstanceContextFaulted(object sender, EventArgs e)
        {
            logger.Information("Instance context faulted.");
        }

        //---------------------------------------------------------------------------
        private void OnChannelFaulted(object sender, EventArgs e)
        {
            logger.Information("Connection to Management Service has been terminated.  Inner channel faulted.");
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Invokes the subscribe method.
        /// </summary>
        /// <returns>Identifies this agent in the Management Server's agent list.</returns>
        private Guid GetAgentId()
        {
            logger.Information("Entering GetAgentId().");

            try
            {
                return agentServiceClient.Subscribe();
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Exception calling ManageID().\r\nError: {0}", ex.Message));
                // A refused subscription leaves the client open, so it is dropped: the next pass makes a new one
                // and subscribes again.
                agentServiceClient.Abort();
                agentServiceClient = null;
                // It is rethrown so the re-initialization in Create stops before it reports status
                // or starts policy monitoring.
                throw;
            }
            finally
            {
                logger.Information("Leaving GetAgentId().");
            }
        }

        //---------------------------------------------------------------------------
        private void ReportBackupClientServiceStatus(bool isFirstRun)
        {
            bool isAvailable = false;

            try
            {
                // Call a method on the ns-service to see if we can make a request, i.e. is the backup service up?
                backupClientService.Ping();
                isAvailable = true;
            }
            catch
            {
                isBackupClientServiceAvailable = false;
                logger.Information(">>>Ping detected the engine has shut down<<<");
                return;
            }

            try
            {
                // only retrieve device list when the first time.
                if (isFirstRun || isAvailable != isBackupClientServiceAvailable)
                {
                    isBackupClientServiceAvailable = isAvailable;
                    logger.Information($"Reporting new or changed backup engine service status to the server: value = {isBackupClientServiceAvailable}");
                    agentServiceClient.ReportNsServiceStatus(isBackupClientServiceAvailable);

                    // only do the below if Backup Client Service is alive (isBackupClientServiceAvailable = true)
                    if (isBackupClientServiceAvailable)
                    {
                        // init the list of AgentDevice instance

                        List<AgentDevice> devices = new List<AgentDevice>();

                        callbackSupport.GetDeviceListEx(ref devices);

                        var osInfo = new OSInfo();
                        
                        // send it to the server
                        var agentRegister = new AgentSettings
                        {
                            ApplicationInformation = callbackSupport.GetApplicationInformation(),
                            OperatingSystemInformation = new OperatingSystemInformation
                            {
                                PlatformId = osInfo.PlatformId,
                                Name = osInfo.Name,
                                Edition = osInfo.Edition,
                                ServicePack = osInfo.ServicePack,
                                Architecture = osInfo.Architecture,
                                Version = osInfo.Version.ToString()
                            },
                            Devices = devices.ToArray()
                        };

                        // Process the list of device(s) to be mounted on or unmounted from the current agent.

                        AgentSettings deviceList = agentServiceClient.SendReceiveAgentSettings(agentRegister);

                        // The server's device list is applied only when the local application
                        // information allows device settings to change.
                        if (!agentRegister.ApplicationInformation.DeviceSettingsAreReadOnly)
                        {
                            deviceManager.ProcessDeviceList(deviceList);
                        }
                    }
                }

                // if no problem detected when calling Ping(), send the latest log
                if (isBackupClientServiceAvailable)
                {
                    SendUpdatedReports(isFirstRun);
                }
            }
            catch (FaultException<ValidationFault> ex)
            {
                StringBuilder sb = new StringBuilder();
                foreach (ValidationDetail detail in ex.Detail.Details)
                {
                    sb.AppendLine(string.Format("{0}: {1}", detail.Key, detail.Message));
                }

                logger.Error($"Validation fault occurred while calling ReportBackupClientServiceStatus() : {sb}");
            }
            catch (Exception ex)
            {
                logger.Error($"Error calling ReportBackupClientServiceStatus() : {ex}");
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Checks if there are any updates to the backup client service's log. If there are, the UpdateBackupLog client web service
        /// method is executed.
        /// </summary>
        private void SendUpdatedReports(bool isFirstRun)
        {
            int latestKnown = rawCalls.GetLatestRecorded(false);
            int latestReady = rawCalls.GetLatestRecorded(true);

            // While a job is being tracked as still running, no new jobs are scanned; the pass
            // only checks whether that job has finished.
            if (activeJobId != 0)
            {
                // no need to update since it was already updated
                HandlePendingCompleted(latestReady);
                return; // no need to do more since we should wait for the next cycle.
            }

            // no need to update since it already updated for the same log entry.
            if (latestReady == latestKnown && latestDetected == latestKnown)
            {
                return;
            }

            try
            {
                int lastReportedStartTime = 0;
                DateTime baseDateTime = new DateTime(1970, 1, 1);
                DateTime? lastReportedJobHistoryDateTime = GetLastReportedJobHistoryDateTime();

                if (lastReportedJobHistoryDateTime.HasValue)
                {
                    // The server time is turned into whole seconds since 1970-01-01, the form
                    // GetJobStatus takes. If the server lookup fails, the value stays 0.
                    lastReportedStartTime = (int)(lastReportedJobHistoryDateTime.Value - baseDateTime).TotalSeconds;
                }

                List<JobStates> joblist = new List<JobStates>();

                // get new jobs, i.e. backup jobs initiated from the backup client service itself.
                if (!rawCalls.GetJobStatus(lastReportedStartTime, ref joblist, isFirstRun))
                    return;

                foreach (var job in joblist)
                {
                    ReportNewJobStatus(job);

                    // A job with EndTime 0 is still running. Its start time and server id are
                    // remembered, and the loop stops so later jobs wait until this one is cleared.
                    if (job.EndTime == 0 && currentJobHistoryId != 0 )
                    {
                        activeJobId = job.StartTime;
                        ActiveMapId = currentJobHistoryId;
                        logger.Information($"ACTIVE JOB DETECT: Handling startime with zero endtime  (WCF-jobID: {currentJobHistoryId}) with dt = {job.StartDateTime}");
                        break; //avoid possible race condition
                    }

                    logger.Information($"Calling ReportJobStatus (WCF-jobID: {currentJobHistoryId})");
                    // Update the status and details of the job which the job has been initiated.
                    ReportJobStatus(job);

                    if (!string.IsNullOrEmpty(job.LogPath))
                    {
                        string logBasePath = job.LogBaseFilePath;
                        PrepSendLog(logBasePath);
                    }
                }
                // This is set only after the whole list is processed; an exception or an early
                // break leaves the old value, so the next pass scans again.
                latestDetected = latestKnown;
            }
            catch (Exception ex)
            {
                logger.Error($"Exception running GetJobStatus: {ex}");
            }
        }

        bool SendQualifiedLogIfExists(string logPath, LogFileType logType)
        {
            if (File.Exists(logPath))
            {
                SendQualifiedLog(logPath, logType);
                return true;
            }
            return false;
        }
        void PrepSendLog(string logpathBase)
        {
            // An XML summary is preferred, and the details file is sent only with it. The
            // plain-text log is a fallback used only when no summary exists.
            if (SendQualifiedLogIfExists(logpathBase + ".summary.xml", ManagementServer.Agent.Service.AgentService.LogFileType.Summary))
            {
                SendQualifiedLogIfExists(logpathBase + ".files.xml", ManagementServer.Agent.Service.AgentService.LogFileType.Details);
                return;
            }
            if (SendQualifiedLogIfExists(logpathBase + ".txt", ManagementServer.Agent.Service.AgentService.LogFileType.PlainText)) return;

            logger.Information($"No logs sent because none exist using all qualifying extensions combined with this base path: {logpathBase}");
        }

        long GetMaximumAllowedLogSizeInBytes()
        {
            // About 31 MB (32,500,000 / 1,048,576). Larger logs are skipped with a warning and not
            // split.
            const long maximumAllowedLogSize = 32500000;

            return maximumAllowedLogSize;
        }

        private void SendQualifiedLog(String logPath, LogFileType logType)
        {
            long maximumAllowedLogSize = GetMaximumAllowedLogSizeInBytes();

            FileInfo fileInfo = new FileInfo(logPath);
            long logSizeInBytes = fileInfo.Length;

            byte[] backupLog;
            if (logSizeInBytes <= maximumAllowedLogSize)
            {
                backupLog = File.ReadAllBytes(logPath);
                logger.Information($"Calling SendBackupLog (WCF-jobID: {currentJobHistoryId}) using file: {logPath}");
                SendBackupLog(backupLog, logType);
            }
            else
            {
                string logSizeInMBs = $"{logSizeInBytes/(float) (1024 * 1024):F1}";
                string maximumAllowedLogSizeInMBs = $"{maximumAllowedLogSize/(float) (1024*1024):F1}";

                string message = $"'{logPath}' not sent because its size of {logSizeInMBs}MB ({logSizeInBytes} bytes) exceeds the limit of {maximumAllowedLogSizeInMBs}MB ({maximumAllowedLogSize} bytes).";
                logger.Warning(message);
            }
        }

        /// <summary>
        /// The parameter takes the latestReady value from SendUpdatedReports.
        /// </summary>
        void HandlePendingCompleted(int latestKnown)
        {
            bool clear = false;
            bool sendLog = false;
            int watchJobId = activeJobId;
            int historyId;

            var jobInfo = rawCalls.GetJobStatus(watchJobId, out historyId);

            if (jobInfo.EndTime == 0)
            {
                // The server id is restored from ActiveMapId on every pass, because other paths
                // may reset currentJobHistoryId between passes.
                currentJobHistoryId = ActiveMapId;
                // still running, so wait longer
            }
            else if (jobInfo.EndTime > 0)
            {
                clear = true;
                currentJobHistoryId = ActiveMapId;
                logger.Information($"PendingCompleted() Reporting job status: -Handler2A- (WCF-jobID: {currentJobHistoryId})");
                ReportJobStatus(jobInfo); // we are tracking this, so report to the server.
                sendLog = true;
            }

            // this handles case where a new job was initiated after the active one... 
            if (!clear && latestKnown > activeJobId)
            {
                clear = true;
                currentJobHistoryId = ActiveMapId;
                // The start time is used as the end time, which gives an end time above zero for
                // reporting. Since Succeeded is false, SendJobStatus reports Failed.
                jobInfo.EndTime = activeJobId; //fake it to reported as failing
                jobInfo.Succeeded = false; //since it was never really recorded as successful
                logger.Information($"PendingCompleted() Newer job detected, so reporting job completed as failed: -Handler3-  (WCF-jobID: {currentJobHistoryId})");
                ReportJobStatus(jobInfo); // we either tracked this log or it was externally killed trigger by an underlying backup product so just report it as failed. 
                sendLog = true;
            }

            if (sendLog && !string.IsNullOrEmpty(jobInfo.LogPath))
            {
                string logBasePath = jobInfo.LogBaseFilePath;
                PrepSendLog(logBasePath);
            }

            // Clearing activeJobId lets the next pass go back to scanning for new jobs.
            if (clear)
            {
                activeJobId = 0;
                ActiveMapId = 0;
                currentJobHistoryId = 0;
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Executes the web service's ReportNewJobHistory method.
        /// </summary>
        /// <param name="job">The newly-initiated job.</param>
        private void ReportNewJobStatus(JobStates job)
        {
            // so user/owner of this agent can see job history
            try
            {
                // Create runs first so the report uses a live client. On failure the id is set to
                // 0, and the rethrow ends the scan loop in SendUpdatedReports.
                Create();
                currentJobHistoryId = agentServiceClient.ReportNewJobHistory(job);
            }
            catch (Exception ex)
            {
                currentJobHistoryId = 0;
                logger.Error($"Exception running ReportNewJobStatus (jobName = {job.JobNameTrimmed}, startDateTimeUTC = {job.StartDateTime}) : {ex}");
                throw;
            }

            logger.Information($"Leaving ReportNewJobStatus using jobName {job.JobNameTrimmed} with WCF-jobID set to {currentJobHistoryId}");
        }

        //---------------------------------------------------------------------------
        private void ReportJobStatus(JobStates job)
        {
            // Without a server record the status has nothing to attach to; this happens when
            // ReportNewJobHistory failed or tracking was cleared.
            if (currentJobHistoryId == 0)
            {
                logger.Information("Not executing ReportJobStatus() because _currentJobHistoryID is '0'");
                return;
            }

            try
            {
                // so user/owner of this agent can see job history
                agentServiceClient.SendJobStatus(currentJobHistoryId, job);
            }
            catch (Exception ex)
            {
                logger.Error($"Exception running ReportJobStatus: {ex}");
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Executes the web service's UpdateBackupLog method.
        /// </summary>
        private void SendBackupLog(byte[] backupLog, LogFileType logFileType)
        {
            try
            {
                if (currentJobHistoryId == 0)
                {
                    logger.Information("Not executing SendBackupLog() because _currentJobHistoryID is '0'");
                    return;
                }

                agentServiceClient.UpdateBackupLog(currentJobHistoryId, backupLog, logFileType);
            }
            catch (Exception ex)
            {
                logger.Error($"Exception running SendBackupLog: {ex}");
            }
        }

        //---------------------------------------------------------------------------
        private DateTime? GetLastReportedJobHistoryDateTime()
        {
            try
            {
                return agentServiceClient.GetLastReportedJobHistoryDateTime();
            }
            catch (Exception ex)
            {
                logger.Error($"Exception running GetLastReportedJobHistory: {ex}");
            }

            // Returning null makes the caller scan from time 0.
            return null;
        }
    }
}
