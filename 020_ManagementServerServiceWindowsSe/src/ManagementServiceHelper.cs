/*
 * Hosts the agent, agent stream, management and reliable management WCF services, plus an optional
 * cloud storage account synchronization service, and starts and stops them as a unit.
 * StartServices sets up audit logging and its JSON settings, then calls RestartServices, which
 * first runs StopServices and then starts each group of hosts in its own try block, so a failure
 * in one group is logged and the next group still starts. StopServices closes, aborts if needed,
 * disposes and clears each host, stops the synchronization service, and then resets the connected
 * flag on agents in the database. The host and synchronization fields are the shared state: null
 * means that service is not running.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using EntLib5Logging;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Service.Library;
using ManagementServer.Service.Library.AgentService;
using ManagementServer.Service.WindowsServiceHost.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using AutoMapper;
using Z.EntityFramework.Plus;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;

namespace ManagementServer.Service.WindowsServiceHost
{
    public sealed class ManagementServiceHelper : IDisposable
    {
        private readonly IServiceProvider serviceProvider;
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly ILoggerFactory loggerFactory;
        private readonly ILicenseService licenseService;
        private readonly IMapper mapper;

        /// <summary>
        /// Passed unchanged, including null, to every ManagementServerDatabase and to the
        /// synchronization service.
        /// </summary>
        private readonly int? databaseCommandTimeoutInSeconds;

        /// <summary>
        /// Each host field is null while its service is stopped; StopServices sets it back to null
        /// after disposing the host.
        /// </summary>
        private ServiceHost agentServerHost;
        private UnityServiceHost agentStreamServerHost;

        private ServiceHost managementServerHost;
        private ServiceHost reliableManagementServerHost;

        /// <summary>
        /// Created only when the Enabled app setting parses as true.
        /// </summary>
        private CloudStorageAccountSynchronizationService cloudStorageAccountSynchronizationService;

        /// <summary>
        /// Only stores dependencies; no host opens until StartServices runs.
        /// </summary>
        public ManagementServiceHelper(IServiceProvider serviceProvider,
                                       Library.Configuration.DatabaseSettings databaseSettings,
                                       ILicenseService licenseService,
                                       IMapper mapper,
                                       IDateTimeProvider dateTimeProvider,
                                       ILoggerFactory loggerFactory)
        {
            this.serviceProvider = serviceProvider;
            this.licenseService = licenseService;
            this.mapper = mapper;
            this.dateTimeProvider = dateTimeProvider;
            this.loggerFactory = loggerFactory;

            this.databaseCommandTimeoutInSeconds = databaseSettings.CommandTimeoutInSeconds;
        }

        public void StartServices()
        {
            // Startup failures are logged and swallowed here, so the caller keeps running even if
            // nothing started.
            StartServices(false);
        }

        /// <summary>
        /// Per-host failures are already caught inside RestartServices, so the exceptions that
        /// reach this catch come from audit setup, the database reset in StopServices, or the
        /// synchronization service startup.
        /// </summary>
        public void StartServices(bool throwExceptions)
        {
            try
            {
                Audit.Core.Configuration.Setup()
                                        .UseEnterpriseLibraryLogging();

                Audit.Core.Configuration.JsonSettings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                    ContractResolver = new IgnoreStreamsResolver()
                };

                RestartServices();
            }
            catch (Exception ex)
            {
                Log.Error(ex);

                if (throwExceptions)
                {
                    // Rethrows with the original stack trace kept, rather than starting a new
                    // trace at this line.
                    ExceptionDispatchInfo.Capture(ex).Throw();
                }
            }
        }

        /// <summary>
        /// Every host gets the same sequence: Close if it is still usable, Abort if it is faulted,
        /// Dispose, then null the field.
        /// </summary>
        public void StopServices()
        {
            Log.Info("Stopping services...");

            if (agentServerHost != null)
            {
                // Close is skipped for a faulted host because WCF throws when closing a faulted
                // communication object.
                if (agentServerHost.State != CommunicationState.Closed && agentServerHost.State != CommunicationState.Faulted)
                {
                    try
                    {
                        agentServerHost.Close();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                    }
                }
                // Covers both a host that was already faulted and one that faulted while Close was
                // failing.
                if (agentServerHost.State == CommunicationState.Faulted)
                {
                    agentServerHost.Abort();
                }
                // Disposing a ServiceHost closes it again; if that throws, Abort tears it down
                // without waiting.
                try
                {
                    ((IDisposable)agentServerHost).Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    agentServerHost.Abort();
                }

                // Clearing the field makes a second StopServices call skip this host and makes the
                // Dispose in StartAgentService a no-op.
                agentServerHost = null;
            }

            if (agentStreamServerHost != null)
            {
                if (agentStreamServerHost.State != CommunicationState.Closed && agentStreamServerHost.State != CommunicationState.Faulted)
                {
                    try
                    {
                        agentStreamServerHost.Close();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                    }
                }
                if (agentStreamServerHost.State == CommunicationState.Faulted)
                {
                    agentStreamServerHost.Abort();
                }

                try
                {
                    ((IDisposable)agentStreamServerHost).Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    agentStreamServerHost.Abort();
                }
                agentStreamServerHost = null;
            }

            if (managementServerHost != null)
            {
                if (managementServerHost.State != CommunicationState.Closed && managementServerHost.State != CommunicationState.Faulted)
                {
                    try
                    {
                        managementServerHost.Close();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                    }
                }
                if (managementServerHost.State == CommunicationState.Faulted)
                {
                    managementServerHost.Abort();
                }

                try
                {
                    ((IDisposable)managementServerHost).Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    managementServerHost.Abort();
                }
                managementServerHost = null;
            }

            if (reliableManagementServerHost != null)
            {
                if (reliableManagementServerHost.State != CommunicationState.Closed && reliableManagementServerHost.State != CommunicationState.Faulted)
                {
                    try
                    {
                        reliableManagementServerHost.Close();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                    }
                }
                if (reliableManagementServerHost.State == CommunicationState.Faulted)
                {
                    reliableManagementServerHost.Abort();
                }

                try
                {
                    ((IDisposable)reliableManagementServerHost).Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    reliableManagementServerHost.Abort();
                }
                reliableManagementServerHost = null;
            }

            if (cloudStorageAccountSynchronizationService != null)
            {
                cloudStorageAccountSynchronizationService.Stop();
                cloudStorageAccountSynchronizationService = null;
            }

            // Runs even when no host was running, so during a restart it also clears connection
            // flags left over from an earlier run; a database error here escapes StopServices.
            using (var managementServerDatabase = new ManagementServerDatabase(databaseCommandTimeoutInSeconds))
            {
                // The Entity Framework Plus batch Update sends one UPDATE statement for the
                // matching rows without loading them as entities.
                managementServerDatabase.agents.Where(x => x.IsConnected).Update(x => new agent { IsConnected = false });
                managementServerDatabase.SaveChanges();
            }

            Log.Info("Services stopped.");
        }

        /// <summary>
        /// Disposing therefore stops every host and also writes to the database.
        /// </summary>
        public void Dispose()
        {
            StopServices();
        }

        private static void OnHostClosing(object sender, EventArgs e)
        {
            var baseAddress = GetBaseAddress((ServiceHost)sender);
            Log.Info($"OnHostClosing: {baseAddress}");
        }

        /// <summary>
        /// Returns null when the host has no base addresses, which the handlers then log as an
        /// empty address.
        /// </summary>
        private static string GetBaseAddress(ServiceHost serviceHost)
        {
            return serviceHost.BaseAddresses.FirstOrDefault()?.ToString();
        }

        private static void OnHostFaulted(object sender, EventArgs e)
        {
            var baseAddress = GetBaseAddress((ServiceHost)sender);
            Log.Info($"OnHostFaulted: {baseAddress}");
        }

        private static void OnHostClosed(object sender, EventArgs e)
        {
            var baseAddress = GetBaseAddress((ServiceHost)sender);
            Log.Info($"OnHostClosed: {baseAddress}");
        }

        /// <summary>
        /// Stopping first means a repeated call replaces the running hosts instead of opening
        /// second copies on the same addresses.
        /// </summary>
        private void RestartServices()
        {
            Log.Info("Restarting services...");

            StopServices();

            try
            {
                StartAgentService();
            }
            catch (Exception ex)
            {
                // A validation fault is logged as its detail messages, one per line, rather than
                // as the whole exception.
                if (ex is FaultException<Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault> faultException)
                {
                    var stringBuilder = new System.Text.StringBuilder();
                    foreach (var validationDetail in faultException.Detail.Details)
                    {
                        stringBuilder.AppendLine(validationDetail.Message);
                    }
                    Log.Error(stringBuilder.ToString());
                }
                else
                {
                    Log.Error(ex);
                }
            }
            try
            {
                StartAgentStreamService();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            try
            {
                // Both management hosts share one try block, so if the first fails to open the
                // reliable one is never started.
                StartManagementServices();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            // Unlike the hosts, this block has no local catch, so a failure here propagates to
            // StartServices.
            if (IsCloudStorageAccountSynchronizationServiceEnabled())
            {
                // Applied before the synchronization service is created, so its first run already
                // uses this setting.
                SslCertificateValidator.IgnoreSslCertificateErrors(GetIgnoreSSLCertificateErrorsSetting());

                // A missing setting gives 4320 minutes, that is 3 × 24 × 60.
                var synchronizeInterval = GetCloudStorageAccountSynchronizationServiceIntervalMinutes();

                this.cloudStorageAccountSynchronizationService = new CloudStorageAccountSynchronizationService(licenseService,
                                                                                          this.mapper,
                                                                                          dateTimeProvider,
                                                                                          loggerFactory,
                                                                                          synchronizeInterval,
                                                                                          databaseCommandTimeoutInSeconds);
                this.cloudStorageAccountSynchronizationService.Start();

            }
        }

        private void StartManagementServices()
        {
            StartManagementService();

            StartReliableManagementService();
        }

        /// <summary>
        /// Resolves the agent service from the container and hosts that single instance, so every
        /// call is handled by the same object.
        /// </summary>
        private void StartAgentService()
        {
            var agentService = serviceProvider.GetRequiredService<IAgentService>();

            ((IDisposable)agentServerHost)?.Dispose();
            agentServerHost = new ServiceHost(agentService);
            // The endpoint binding is replaced here, before Open, because a host's description
            // cannot be changed once it has opened.
            IncreaseMaxPendingChannels(agentServerHost, typeof(IAgentService));
            // Handlers are attached before Open so that faults during opening are logged too.
            agentServerHost.Closed += OnHostClosed;
            agentServerHost.Closing += OnHostClosing;
            agentServerHost.Faulted += OnHostFaulted;
            AddExceptionShielding(agentServerHost);
            LogConfiguration("Agent Service", agentServerHost);
            agentServerHost.Open();
        }

        private void StartAgentStreamService()
        {
            ((IDisposable)agentStreamServerHost)?.Dispose();
            // Unlike the agent host, this host takes a service type and the container rather than
            // a ready-made instance.
            agentStreamServerHost = new UnityServiceHost(serviceProvider, typeof(AgentStreamService));
            agentStreamServerHost.Closed += OnHostClosed;
            agentStreamServerHost.Closing += OnHostClosing;
            agentStreamServerHost.Faulted += OnHostFaulted;
            AddExceptionShielding(agentStreamServerHost);
            LogConfiguration("Agent Stream Service", agentStreamServerHost);
            agentStreamServerHost.Open();
        }

        /// <summary>
        /// Rebuilds the endpoint's binding as a CustomBinding from its binding elements so that a
        /// reliable session setting can be raised. Find returns null when no endpoint has this
        /// contract, which makes the next line throw.
        /// </summary>
        private void IncreaseMaxPendingChannels(ServiceHost serviceHost, Type serviceType)
        {
            var serviceEndpoint = serviceHost.Description.Endpoints.Find(serviceType);
            var binding = serviceEndpoint.Binding;
            var bindingElements = binding.CreateBindingElements();
            _ = bindingElements.Find<TcpTransportBindingElement>().ConnectionPoolSettings.MaxOutboundConnectionsPerEndpoint;
            // Null when the configured binding has no reliable session, in which case the limit is
            // left as configured.
            var reliableSessionBindingElement = bindingElements.Find<ReliableSessionBindingElement>();
            if (reliableSessionBindingElement != null)
            {
                _ = reliableSessionBindingElement.MaxPendingChannels;
                // 4 × 4 × 1024 = 16384 pending channels.
                reliableSessionBindingElement.MaxPendingChannels = 4 * 4 * 1024;
            }
            // The Mono.Runtime type is found only when running on Mono, so this element is added
            // only there.
            if (Type.GetType("Mono.Runtime") != null)
            {
                // Index 0 places the element at the top of the channel stack, above every
                // configured element.
                bindingElements.Insert(0, new AgentCallbackReplyBindingElement());
            }
            // A new CustomBinding starts with default timeouts and name, so the originals are
            // copied over to keep the configured behaviour.
            var customBinding = new CustomBinding(bindingElements)
            {
                CloseTimeout = binding.CloseTimeout,
                OpenTimeout = binding.OpenTimeout,
                ReceiveTimeout = binding.ReceiveTimeout,
                SendTimeout = binding.SendTimeout,
                Name = binding.Name,
                Namespace = binding.Namespace
            };
            serviceEndpoint.Binding = customBinding;
        }

        /// <summary>
        /// Any previous host is disposed before the field is replaced so it is not left open.
        /// </summary>
        private void StartManagementService()
        {
            ((IDisposable)managementServerHost)?.Dispose();
            managementServerHost = StartService(typeof(Library.ManagementService), "ManagementService");
        }

        private void StartReliableManagementService()
        {
            ((IDisposable)reliableManagementServerHost)?.Dispose();
            reliableManagementServerHost = StartService(typeof(Library.ReliableManagementService), "ReliableManagementService");
        }

        /// <summary>
        /// Builds, configures and opens a host for the given service type, and returns it only
        /// after Open succeeds; if Open throws, the caller's field is not assigned.
        /// </summary>
        private UnityServiceHost StartService(Type serviceType, string serviceEndpointName)
        {
            var serviceHost = new UnityServiceHost(serviceProvider, serviceType);

            // The CultureInfoBehavior is resolved from the container and added only to the one
            // named endpoint, not to every endpoint of the host.
            var cultureInfoBehavior = serviceProvider.GetService<CultureInfoBehavior>();
            // Mono names a configured endpoint after its binding and contract, not its name attribute;
            // there the endpoint is the one whose address ends in that name.
            serviceHost.Description.Endpoints.Single(e => e.Name == serviceEndpointName || e.Address.Uri.Segments.Last() == serviceEndpointName).Behaviors.Add(cultureInfoBehavior);

            // Same event wiring as the agent hosts, so all four hosts log closing, closed and
            // faulted transitions the same way.
            serviceHost.Closed += OnHostClosed;
            serviceHost.Closing += OnHostClosing;
            serviceHost.Faulted += OnHostFaulted;
            AddExceptionShielding(serviceHost);
            LogConfiguration(serviceEndpointName, serviceHost);
            serviceHost.Open();

            return serviceHost;
        }

        /// <summary>
        /// Mono applies no behavior attribute of a service class but ServiceBehavior, so the services'
        /// exception shielding is added to the host's behaviors.
        /// </summary>
        private static void AddExceptionShielding(ServiceHost serviceHost)
        {
            // The check avoids adding a second shielding behavior when one is already present on
            // the host.
            if (serviceHost.Description.Behaviors.Find<ExceptionShieldingAttribute>() == null)
            {
                // The string names the exception handling policy that the shielding applies.
                serviceHost.Description.Behaviors.Add(new ExceptionShieldingAttribute("WCF Exception Shielding"));
            }
        }

        /// <summary>
        /// Only the first endpoint's binding is logged, and an empty endpoint list makes the
        /// indexing throw.
        /// </summary>
        private void LogConfiguration(string name, ServiceHost serviceHost)
        {
            var endpointOpenTimeout = serviceHost.Description.Endpoints[0].Binding.OpenTimeout;
            var endpointCloseTimeout = serviceHost.Description.Endpoints[0].Binding.CloseTimeout;
            var endpointReceiveTimeout = serviceHost.Description.Endpoints[0].Binding.ReceiveTimeout;
            var endpointSendTimeout = serviceHost.Description.Endpoints[0].Binding.SendTimeout;
            var serviceOpenTimeout = serviceHost.OpenTimeout;
            var serviceCloseTimeout = serviceHost.CloseTimeout;

            string[] configurationValues =
            {
                Environment.NewLine,
                $"Endpoint Binding Open Timeout: {endpointOpenTimeout}",
                $"Endpoint Binding Close Timeout: {endpointCloseTimeout}",
                $"Endpoint Binding Receive Timeout: {endpointReceiveTimeout}",
                $"Endpoint Binding Send Timeout: {endpointSendTimeout}",
                $"Open Timeout: {serviceOpenTimeout}",
                $"Close Timeout: {serviceCloseTimeout}"
            };

            // Since the first array element is a newline and Join inserts another, the output is,
            // for example, "Agent Service Configuration:", then a blank line, then one timeout per
            // line.
            Log.Info($"{name} Configuration:{string.Join(Environment.NewLine, configurationValues)}");
        }

        private bool IsCloudStorageAccountSynchronizationServiceEnabled()
        {
            // A missing value or text such as "yes" gives false; bool.TryParse accepts "true" and
            // "True" alike.
            if (!bool.TryParse(ConfigurationManager.AppSettings["CloudStorageAccountSynchronizationService:Enabled"], out var targetValue))
            {
                targetValue = false;
            }

            return targetValue;
        }

        /// <summary>
        /// The value is parsed with the current culture, and zero or negative values are passed
        /// through unchanged.
        /// </summary>
        private double GetCloudStorageAccountSynchronizationServiceIntervalMinutes()
        {
            var value = ConfigurationManager.AppSettings["CloudStorageAccountSynchronizationService:IntervalMinutes"];

            var targetValue = 0d;
            if (!double.TryParse(value, out targetValue))
            {
                // 3 days.
                targetValue = 3 * 24 * 60;
            }

            return targetValue;
        }

        /// <summary>
        /// Same default-to-false parsing as the Enabled setting.
        /// </summary>
        private bool GetIgnoreSSLCertificateErrorsSetting()
        {
            if (!bool.TryParse(ConfigurationManager.AppSettings["CloudStorageAccountSynchronizationService:IgnoreSSLCertificateErrors"], out var targetValue))
            {
                targetValue = false;
            }

            return targetValue;
        }
    }
}
