/*
 * Windows service class that builds the dependency container and then starts three background
 * threads. One thread opens the WCF hosts through ManagementServiceHelper, one activates the
 * license and one checks for product updates. The last two each run their task once right away and
 * then from a System.Timers.Timer every three or seven days. Each timer is stopped during its run,
 * so the next interval counts from the end of that run. OnStop halts both timers and then the
 * hosts, and a start-up failure is logged and ends the process.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using EntLib5Logging;
using LicenseServer.Client;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Factories;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Service.WindowsServiceHost.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using AutoMapper;
using System.Reflection;

namespace ManagementServer.Service.WindowsServiceHost
{
    /// <summary>
    /// The ServiceName set in the constructor must equal the name the installer registers,
    /// "Management Server", or the service control manager cannot start this class.
    /// </summary>
    public class ManagementWindowsService : ServiceBase
    {
        /// <summary>
        /// The mapper, update cache factory and timeout are captured in OnStart and reused by every
        /// update check on the timer thread.
        /// </summary>
        private IMapper mappingEngine;
        private IProductUpdateCacheFactory productUpdateCacheFactory;
        private int? databaseCommandTimeoutInSeconds;

        /// <summary>
        /// The worker threads let OnStart return while the hosts, the license activation and the
        /// first update check are still running.
        /// </summary>
        private Thread serviceThread;
        private Thread licenseActivationServiceThread;
        private Thread checkForUpdatesThread;

        private System.Timers.Timer licenseActivationServiceTimer;
        private System.Timers.Timer checkForUpdatesServiceTimer;

        private ManagementServiceHelper managementServiceHelper;

        private IContainer components;

        /// <summary>
        /// InitializeComponent assigns "Service1", and the next line overwrites it, so the final
        /// name is "Management Server"; the order of these two lines matters.
        /// </summary>
        public ManagementWindowsService()
        {
            InitializeComponent();

            this.ServiceName = "Management Server";
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                try
                {
                    // Asks the service control manager for 30,000 ms (30 seconds) more before it
                    // treats start-up as hung.
                    RequestAdditionalTime(30 * 1000);
                }
                catch (NotImplementedException)
                {
                    // mono-service has no service control manager to ask.
                }

                var versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                Log.Info($"{versionInfo.ProductName} v{versionInfo.FileVersion}");
                Log.Info("Starting services...");

                // A malformed timeout setting throws here and lands in the catch below, which
                // stops whatever has started and ends the process.
                this.databaseCommandTimeoutInSeconds = GetDatabaseCommandTimeoutInSeconds();
                var operationTimeout = GetOperationTimeout();
                var serviceProviderBuilder = new ServiceProviderBuilder();
                var serviceProvider = serviceProviderBuilder.Build(this.databaseCommandTimeoutInSeconds, operationTimeout);
                this.mappingEngine = serviceProvider.GetService<IMapper>();
                this.productUpdateCacheFactory = serviceProvider.GetService<IProductUpdateCacheFactory>();
                this.managementServiceHelper = serviceProvider.GetService<ManagementServiceHelper>();

                // Binds to the parameterless StartServices, which logs host start-up errors itself
                // rather than letting them end the thread.
                this.serviceThread = new Thread(this.managementServiceHelper.StartServices);
                this.serviceThread.Start();

                this.licenseActivationServiceThread = new Thread(this.StartLicenseActivationService);
                this.licenseActivationServiceThread.Start();

                this.checkForUpdatesThread = new Thread(this.StartCheckForUpdateService);
                this.checkForUpdatesThread.Start();
            }
            catch (Exception ex)
            {
                // Only the message is logged here; for type-load failures the loader details
                // follow.
                Log.Error(ex.Message);

                WriteLoaderExceptionsIfAny(ex);

                // OnStop accesses every field with the null-conditional operator, so fields that
                // were never assigned are skipped. Environment.Exit passes the current
                // Environment.ExitCode, which is 0 unless something set it.
                this.OnStop();
                Environment.Exit(Environment.ExitCode);
            }
        }

        /// <summary>
        /// Replaces any earlier timer, activates the license once on this thread, then starts a
        /// 3-day timer of 259,200,000 ms. The first timed activation therefore comes three days
        /// after the first run ends.
        /// </summary>
        protected void StartLicenseActivationService()
        {
            if (this.licenseActivationServiceTimer != null)
            {
                this.licenseActivationServiceTimer.Dispose();
                this.licenseActivationServiceTimer = null;
            }

            this.licenseActivationServiceTimer = new System.Timers.Timer();
            this.licenseActivationServiceTimer.Elapsed += this.OnLicenseActivationServiceTimerTick;
            this.licenseActivationServiceTimer.Interval = TimeSpan.FromDays(3).TotalMilliseconds;
            ActivateLicense();
            this.licenseActivationServiceTimer.Start();
        }

        protected void StartCheckForUpdateService()
        {
            if (this.checkForUpdatesServiceTimer != null)
            {
                this.checkForUpdatesServiceTimer.Dispose();
                this.checkForUpdatesServiceTimer = null;
            }

            this.checkForUpdatesServiceTimer = new System.Timers.Timer();
            this.checkForUpdatesServiceTimer.Elapsed += this.OnCheckForUpdateServiceTimerTick;
            // 7 days is 604,800,000 ms, well within the range Timer.Interval accepts.
            this.checkForUpdatesServiceTimer.Interval = TimeSpan.FromDays(7).TotalMilliseconds;
            CheckForUpdates(this.mappingEngine, this.productUpdateCacheFactory, this.databaseCommandTimeoutInSeconds);
            this.checkForUpdatesServiceTimer.Start();
        }

        /// <summary>
        /// The timers stop before the hosts, so no activation or update run is scheduled while the
        /// hosts close. An exception here is logged and ends the process.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                this.checkForUpdatesServiceTimer?.Stop();

                this.licenseActivationServiceTimer?.Stop();

                this.managementServiceHelper?.StopServices();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                Environment.Exit(Environment.ExitCode);
            }
        }

        /// <summary>
        /// Every failure is logged and swallowed, so a failed activation simply waits for the next
        /// timer tick.
        /// </summary>
        private static void ActivateLicense()
        {
            try
            {
                Log.Info("Activating license...");
                var baseUri = LicenseServer.Common.LicenseService.Uri;
                var managementServerLicenseActivation = new ManagementServerLicenseActivation(false, null, null);
                managementServerLicenseActivation.Activate(baseUri.ToString());
                Log.Info("License activated successfully.");
            }
            catch (LicenseServer.Common.Exceptions.CommunicationFailedException)
            {
                Log.Error("An error occurred during communication with the license server.");
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// It is static and takes its dependencies as arguments, so the start-up thread and the
        /// timer callback call it the same way. Each run opens and disposes its own database
        /// context. When automatic checks are off it returns before either log line, so nothing is
        /// logged.
        /// </summary>
        private static void CheckForUpdates(IMapper mappingEngine, IProductUpdateCacheFactory productUpdateCacheFactory, int? databaseCommandTimeoutInSeconds)
        {
            try
            {
                using (var databaseContext = new ManagementServerDatabase(databaseCommandTimeoutInSeconds))
                {
                    var applicationSettingsRepository = new ApplicationSettingsRepository(databaseContext, mappingEngine, productUpdateCacheFactory);
                    var updateSettings = applicationSettingsRepository.GetUpdateSettings();
                    if (!updateSettings.AutomaticallyCheckForUpdates)
                    {
                        return;
                    }

                    Log.Info("Checking for updates...");
                    var applicationUpdateServerSettings = applicationSettingsRepository.GetApplicationUpdateServerSettings();
                    var productUpdateService = new ProductUpdateService(productUpdateCacheFactory, mappingEngine, applicationUpdateServerSettings.Url, applicationUpdateServerSettings.IgnoreSslCertificateErrors);
                    // The latest update for the configured release channels is stored in the
                    // product update cache through the settings repository.
                    var productUpdate = productUpdateService.GetLatestProductUpdate(applicationUpdateServerSettings.ProductUpdateReleaseChannels);

                    applicationSettingsRepository.SetProductUpdateCache(productUpdate);
                }
                Log.Info("Checking for updates completed successfully.");
            }
            catch (ManagementServer.ApplicationUpdateServerClient.ApiException ex)
            {
                // The exception's Data entries are copied as string pairs so they are logged
                // together with the error.
                var additionalValues = new System.Collections.Generic.Dictionary<string, object>();
                foreach (System.Collections.DictionaryEntry dataItem in ex.Data)
                {
                    additionalValues.Add(dataItem.Key.ToString(), dataItem.Value.ToString());
                }
                Log.Error(ex, additionalValues);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Stop, work, then Start: the timer cannot fire again during a slow activation, and Start
        /// begins a full new three-day interval.
        /// </summary>
        private void OnLicenseActivationServiceTimerTick(object sender, ElapsedEventArgs e)
        {
            this.licenseActivationServiceTimer.Stop();
            ActivateLicense();
            this.licenseActivationServiceTimer.Start();
        }

        /// <summary>
        /// Uses the same stop, work and restart pattern as the license timer, with a seven-day
        /// interval.
        /// </summary>
        private void OnCheckForUpdateServiceTimerTick(object sender, ElapsedEventArgs e)
        {
            this.checkForUpdatesServiceTimer.Stop();
            CheckForUpdates(this.mappingEngine, this.productUpdateCacheFactory, this.databaseCommandTimeoutInSeconds);
            this.checkForUpdatesServiceTimer.Start();
        }

        /// <summary>
        /// A missing key yields null, and a value such as "120" gives 120. A non-integer value
        /// makes int.Parse throw FormatException, which OnStart catches.
        /// </summary>
        private int? GetDatabaseCommandTimeoutInSeconds()
        {
            string databaseCommandTimeoutInSeconds = ConfigurationManager.AppSettings["DatabaseCommandTimeoutInSeconds"];
            int? DatabaseCommandTimeoutInSeconds = null;
            if (databaseCommandTimeoutInSeconds != null)
            {
                DatabaseCommandTimeoutInSeconds = int.Parse(databaseCommandTimeoutInSeconds);
            }

            return DatabaseCommandTimeoutInSeconds;
        }

        /// <summary>
        /// A missing key yields TimeSpan.MaxValue, and "00:05:00" gives five minutes; a malformed
        /// value makes TimeSpan.Parse throw.
        /// </summary>
        private TimeSpan GetOperationTimeout()
        {
            string operationTimeout = ConfigurationManager.AppSettings["OperationTimeout"];
            TimeSpan OperationTimeout = TimeSpan.MaxValue;
            if (operationTimeout != null)
            {
                OperationTimeout = TimeSpan.Parse(operationTimeout);
            }

            return OperationTimeout;
        }

        /// <summary>
        /// Follows TypeInitializationException inner exceptions until it reaches a
        /// ReflectionTypeLoadException. Any other type, or a null inner exception, ends the search
        /// without output.
        /// </summary>
        private void WriteLoaderExceptionsIfAny(Exception ex)
        {
            if (ex is TypeInitializationException typeInitializationException)
            {
                this.WriteLoaderExceptionsIfAny(typeInitializationException.InnerException);
            }
            else if (ex is ReflectionTypeLoadException reflectionTypeLoadException)
            {
                Log.Error("Type Loader exceptions:");

                this.FormatLoaderExceptions(reflectionTypeLoadException);
            }
        }

        private void FormatLoaderExceptions(ReflectionTypeLoadException reflectionTypeLoadException)
        {
            // Identical loader exception texts are logged only once each.
            var loaderExceptionStrings = reflectionTypeLoadException.LoaderExceptions
                                                                    .Select(x => x.ToString())
                                                                    .Distinct()
                                                                    .Select(x => $"LoaderException: {x}");

            foreach (var loaderExceptionString in loaderExceptionStrings)
            {
                Log.Error(loaderExceptionString);
            }
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.ServiceName = "Service1";
        }
    }
}
