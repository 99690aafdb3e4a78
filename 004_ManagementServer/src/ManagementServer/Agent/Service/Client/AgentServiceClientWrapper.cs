using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Security;
using ALVONO;
using log4net;
using LogTransforms;
using ManagementServer.Agent.Service.AgentService;

namespace ManagementServer.Agent.Service.Client
{
    //---------------------------------------------------------------------------
    /// <summary>
    /// A wrapper for the Management Server web service client that adds the agent GUID to the caller method's parameter list.
    /// </summary>
    public class AgentServiceClientWrapper : AgentServiceClient, IAgentServiceClientWrapper
    {
        private readonly ILogger logger;

        //---------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="AgentServiceClientWrapper" /> class.
        /// </summary>
        /// <param name="callbackInstance">The instance context.</param>
        /// <param name="logger">An instance of the application logging interface.</param>
        private AgentServiceClientWrapper(InstanceContext callbackInstance, ILogger logger) : base(callbackInstance)
        {
            // Calls made before Subscribe sets AgentGuid send Guid.Empty.
            AgentGuid = Guid.Empty;
            this.logger = logger;
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="AgentServiceClientWrapper" /> class.
        /// </summary>
        /// <param name="callbackInstance">The instance context.</param>
        /// <param name="binding">The binding.</param>
        /// <param name="remoteAddress">The remote address.</param>
        /// <param name="logger">An instance of the application logging interface.</param>
        private AgentServiceClientWrapper(InstanceContext callbackInstance, Binding binding, EndpointAddress remoteAddress, ILogger logger) : base(callbackInstance, binding, remoteAddress)
        {
            AgentGuid = Guid.Empty;
            this.logger = logger;
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the GUID for this agent.
        /// </summary>
        public Guid AgentGuid { get; set; }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Creates the agent service client wrapper.
        /// </summary>
        /// <param name="instanceContext">The instance context.</param>
        /// <param name="logger">An instance of the application logging interface.</param>
        /// <returns>
        /// A client to call the agent service.
        /// </returns>
        public static AgentServiceClientWrapper Create(InstanceContext instanceContext, ILogger logger)
        {
            AgentServiceClientWrapper createdClient;
            // get ManagementServer.Agent.Service.exe.config in memory
            var config = GetCommonAgentServiceExeConfig();

            // if ManagementServer.Agent.Service.exe.config is found
            if (config != null)
            { 
                // The serviceModel settings are read by hand from the mapped file, because the
                // default constructor only uses the process's own config file.
                ServiceModelSectionGroup group = config.GetSectionGroup("system.serviceModel") as ServiceModelSectionGroup;

                if (group == null)
                    throw new Exception(string.Format("Failed to get section group name: '{0}'", "system.serviceModel"));

                Binding binding = null;
                EndpointAddress endpointAddress = null;

                // init the variable to store the relevant bindingConfiguration name
                string bindingConfiguration = null;

                // loop through the endpoint(s)
                foreach (ChannelEndpointElement endpoint in group.Client.Endpoints)
                {
                    // find the endpoint of AgentService
                    if (endpoint.Name == "AgentService")
                    {
                        endpointAddress = new EndpointAddress(endpoint.Address, 
                            GetIdentity(endpoint.Identity),
                            endpoint.Headers.Headers);

                        // store the bindingConfiguration name 
                        bindingConfiguration = endpoint.BindingConfiguration;

                        break;
                    }
                }

                // to have a look at binding too
                foreach (BindingCollectionElement bindingCollection in group.Bindings.BindingCollections)
                {
                    // Each named binding in each collection is checked against the
                    // endpoint's bindingConfiguration.
                    foreach (IBindingConfigurationElement bindingConfigurationElement in bindingCollection.ConfiguredBindings)
                    {
                        if (bindingConfigurationElement.Name == bindingConfiguration)
                        {
                            // just find the relevant object which will be used later on
                            binding = (Binding)Activator.CreateInstance(bindingCollection.BindingType);

                            binding.Name = bindingConfigurationElement.Name;

                            // apply bindingConfiguration
                            bindingConfigurationElement.ApplyConfiguration(binding);

                            break;
                        }
                    }

                    if (binding != null)
                        break;
                }

                // create the Client like normal
                createdClient = new AgentServiceClientWrapper(instanceContext, binding, endpointAddress, logger);
            }
            else
            {
                // Without a config object, the generated client falls back to its default endpoint
                // lookup.
                createdClient = new AgentServiceClientWrapper(instanceContext, logger);
            }

            return createdClient;
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Subscribes this agent instance to receive communications from and provide communications to its counterpart at the 
        /// Management Server.
        /// </summary>
        /// <returns>The agent's GUID.</returns>
        public Guid Subscribe()
        {
            try
            {
                RegistryHelper reg = new RegistryHelper(logger);
                string ident = reg.RegReadValue("Identity");

                //if identity is empty = 0000-0000-0000-000000-00, 16 zeroes total (don't rely on hardcoded exact length)
                Guid agentGuid = string.IsNullOrEmpty(ident) ? Guid.Empty : new Guid(ident);

                //attempt to read default subscription group
                string defaultSubscriptionGroup = string.Empty;
                try
                {
                    Configuration config = GetCommonAgentServiceExeConfig();
                    if (config != null)
                    {
                        KeyValueConfigurationElement settings = config.AppSettings.Settings["DefaultSubscriptionGroup"];
                        if (settings != null)
                        {
                            defaultSubscriptionGroup = settings.Value;
                        }
                    }
                }
                catch (ConfigurationErrorsException ex)
                {
                    logger.Warning($"Exception getting value for DefaultSubscriptionGroup: {ex}");
                }
                
                logger.Information("Subscribe to Management Service.");
                AgentGuid = Subscribe(agentGuid, Environment.MachineName, defaultSubscriptionGroup);
                // An empty GUID from the server is never stored, so the next Subscribe again sends
                // the old identity.
                if (AgentGuid == Guid.Empty)
                    logger.Information("ALERT: Guid assigned as empty, so no write to registry performed.");
                else if (string.IsNullOrEmpty(ident) || agentGuid != AgentGuid)
                    reg.RegWriteValue("Identity", AgentGuid.ToString());
                        // need to store this for later use.
                return AgentGuid; 
            }
            catch
            {
                logger.Information($" _agentGuid = {AgentGuid}");
                throw;
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Unsubscribes this agent from its Management Server counterpart.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                // Unsubscribe is skipped on a faulted channel, because calls on it throw.
                if (State != CommunicationState.Faulted)
                {
                    logger?.Information("Unsubscribe from Management Service.");
                    Unsubscribe(AgentGuid);
                }
            }
            catch (Exception ex)
            {
                logger?.Error(ex);
            }
            finally
            {
                // Abort rather than Close, so teardown never blocks or throws on a broken channel;
                // the client cannot be used after this.
                Abort();
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Disposing aborts the client as Disconnect does, so teardown never blocks; under Mono a duplex client's
        /// Close waits for ever.
        /// </summary>
        void IDisposable.Dispose()
        {
            Abort();
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Tells the Management Server to add a new job status record using information from the passed JobState class.
        /// </summary>
        /// <param name="job">A JobStates object containing information on a job.</param>
        public long ReportNewJobHistory(JobStates job)
        {
            logger.Information(
                $"Calling ReportNewJobStatus using jobName {job.JobNameTrimmed} with dt = {job.StartDateTime}");
            return ReportNewJobHistory(AgentGuid, job.JobType, job.JobNameTrimmed, job.StartDateTime);
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Tells the Management Server to update a job status record with data from a JobState class.
        /// </summary>
        /// <param name="job">A JobStates object containing information on a job.</param>
        public void SendJobStatus(long jobId, JobStates job)
        {
            EJobStatus endJobStatus = EJobStatus.Failed;

            // A job counts as successful only if it succeeded and has an end time; warnings lower
            // it to WarningOrFailedFiles.
            if (job.Succeeded && job.EndTime > 0)
            {
                endJobStatus = EJobStatus.Success;

                if (job.Warnings)
                    endJobStatus = EJobStatus.WarningOrFailedFiles;
            }

            DateTime endDateTime = BackupClientService.LongToDateTime(job.EndTime);

            JobHistory jobStatus = new JobHistory
            {
                JobId = jobId,
                JobStatus = (byte)endJobStatus,
                EndDateTime = endDateTime.ToUniversalTime()
            };

            // Duration, file count and size come from the XML summary only when the log file
            // exists; otherwise those fields stay unset.
            if (job.LogPath != null && File.Exists(job.LogFilePath))
            {
                using (XmlSummaryReader xmlReader = new XmlSummaryReader(job.LogPath, job.JobIdHex,
                    LogTransforms.XslTransformer.HtmlSummaryOnlyFormatFile))
                {
                    xmlReader.Read();
                    var sum = xmlReader.Summary;
                    jobStatus.DurationInSeconds = sum.ElapsedTimeInSeconds;
                    jobStatus.NumberOfFiles = sum.FilesCompleted;
                    jobStatus.SizeInBytes = sum.BytesCompleted;
                }
            }

            UpdateJobHistory3(jobStatus);
        }

        //---------------------------------------------------------------------------
        internal void KeepConnection()
        {
            KeepConnection(AgentGuid);
        }

        //---------------------------------------------------------------------------
        internal void UpdateJobHistory2(long jobId, byte jobStatus, DateTime endDateTime)
        {
            UpdateJobHistory2(AgentGuid, jobId, jobStatus, endDateTime);
        }

        //---------------------------------------------------------------------------
        internal void UpdateJobHistory3(JobHistory jobHistory)
        {
            UpdateJobHistory3(AgentGuid, jobHistory);
        }

        //---------------------------------------------------------------------------
        internal void UpdateDeviceStatus(int deviceType, long deviceIdOnManagementServer, string deviceStatusType, string deviceStatus)
        {
            UpdateDeviceStatus(AgentGuid, deviceType, deviceIdOnManagementServer, deviceStatusType, deviceStatus);
        }

        //---------------------------------------------------------------------------
        internal void ReportNsServiceStatus(bool isBackupClientServiceAvailable)
        {
            ReportNsServiceStatus( AgentGuid, isBackupClientServiceAvailable );
        }

        //---------------------------------------------------------------------------
        internal AgentSettings SendReceiveAgentSettings(AgentSettings agentSettings)
        {
            return SendReceiveAgentSettings( AgentGuid, agentSettings );
        }

        //---------------------------------------------------------------------------
        internal void UpdateBackupLog(long jobId, byte[] jobLog, LogFileType logFileType)
        {
            UpdateBackupLog( AgentGuid, jobId, jobLog, logFileType );
        }

        //---------------------------------------------------------------------------
        internal DateTime? GetLastReportedJobHistoryDateTime()
        {
            return GetLastReportedJobHistoryDateTime( AgentGuid );
        }

        //---------------------------------------------------------------------------
        internal BackupPolicyBasicData[] GetBackupPolicies()
        {
            return GetBackupPolicies( AgentGuid );
        }

        //---------------------------------------------------------------------------
        internal BackupPolicy GetBackupPolicy(long addedPolicyId)
        {
            return GetBackupPolicy(AgentGuid, addedPolicyId);
        }

        internal custom_selection_paths[] GetCustomSelectionPaths(long customSelectionId)
        {
            return GetCustomSelectionPaths(AgentGuid, customSelectionId);
        }

        //---------------------------------------------------------------------------
        private static Configuration GetCommonAgentServiceExeConfig()
        {
            Configuration config = null;

            // get ManagementServer.Agent.Service.Exe.Config file path from App.Config File
            string exeConfigFileName = ConfigurationManager.AppSettings["ManagementServer.Agent.Service.exe.config"];

            // if ManagementServer.Agent.Service.exe.config is found
            if (!string.IsNullOrEmpty(exeConfigFileName))
            {
                // An AppSettings key can point to another exe's config, so this agent shares that
                // service's endpoint settings.
                config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap
                {
                    ExeConfigFilename = exeConfigFileName
                }, ConfigurationUserLevel.None);
            }
            else
            {
                config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }

            return config;
        }

        //---------------------------------------------------------------------------
        private static EndpointIdentity GetIdentity(IdentityElement element)
        {
            PropertyInformationCollection infos = element.ElementInformation.Properties;

            var upnInfo = infos["userPrincipalName"];
            // Only attributes written in the config count; the first one found, in the order upn,
            // spn, dns, rsa, certificate, sets the identity.
            if ((upnInfo != null) && (upnInfo.ValueOrigin != PropertyValueOrigin.Default))
            {
                return EndpointIdentity.CreateUpnIdentity(element.UserPrincipalName.Value);
            }
            var spnInfo = infos["servicePrincipalName"];
            if ((spnInfo != null) && (spnInfo.ValueOrigin != PropertyValueOrigin.Default))
            {
                return EndpointIdentity.CreateSpnIdentity(element.ServicePrincipalName.Value);
            }
            var dnsInfo = infos["dns"];
            if ((dnsInfo != null) && (dnsInfo.ValueOrigin != PropertyValueOrigin.Default))
            {
                return EndpointIdentity.CreateDnsIdentity(element.Dns.Value);
            }
            var rsaInfo = infos["rsa"];
            if ((rsaInfo != null) && (rsaInfo.ValueOrigin != PropertyValueOrigin.Default))
            {
                return EndpointIdentity.CreateRsaIdentity(element.Rsa.Value);
            }
            var certInfo = infos["certificate"];
            if ((certInfo != null) && (certInfo.ValueOrigin != PropertyValueOrigin.Default))
            {
                X509Certificate2Collection supportingCertificates = new X509Certificate2Collection();
                supportingCertificates.Import(Convert.FromBase64String(element.Certificate.EncodedValue));
                if (supportingCertificates.Count == 0)
                {
                    throw new InvalidOperationException("UnableToLoadCertificateIdentity");
                }
                // The first certificate is the identity; any others are passed as supporting
                // certificates.
                X509Certificate2 primaryCertificate = supportingCertificates[0];
                supportingCertificates.RemoveAt(0);
                return EndpointIdentity.CreateX509CertificateIdentity(primaryCertificate, supportingCertificates);
            }
            // With no identity configured, the address is built without one.
            return null;
        }
    }
}
