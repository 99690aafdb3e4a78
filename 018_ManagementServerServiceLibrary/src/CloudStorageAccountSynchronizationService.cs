/*
 * Runs a periodic cloud storage account synchronization. Start launches a background thread that
 * runs one synchronization at once and then starts a timer that repeats it each interval. Each run
 * opens a fresh database context, builds repositories and an account service over it, and updates
 * every account. It collects the license keys of accounts whose update returned true. After the
 * context is disposed, it raises CloudStorageAccountsSynchronized with those keys.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Services.BLL.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using Timer = System.Timers.Timer;

namespace ManagementServer.Service.Library
{
    public class CloudStorageAccountSynchronizationService
    {
        private readonly ILicenseService licenseService;
        private readonly AutoMapper.IMapper mapper;
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly Thread thread;
        private readonly ILoggerFactory loggerFactory;
        private readonly Timer timer;
        private readonly int? databaseCommandTimeoutInSeconds;

        /// <summary>
        /// The interval is given in minutes and converted to milliseconds: the default 4320 minutes
        /// becomes 259,200,000 ms, or 72 hours. The thread is only created here and does not run
        /// until Start.
        /// </summary>
        public CloudStorageAccountSynchronizationService(
            ILicenseService licenseService,
            AutoMapper.IMapper mapper,
            IDateTimeProvider dateTimeProvider,
            ILoggerFactory loggerFactory,
            double timerIntervalMinutes = 4320d,
            int? databaseCommandTimeoutInSeconds = null)
        {
            this.licenseService = licenseService;
            this.mapper = mapper;
            this.dateTimeProvider = dateTimeProvider;
            this.loggerFactory = loggerFactory;
            timer = new Timer();
            timer.Elapsed += OnTimerElapsed;
            timer.Interval = TimeSpan.FromMinutes(timerIntervalMinutes).TotalMilliseconds;
            thread = new Thread(Startup);
            this.databaseCommandTimeoutInSeconds = databaseCommandTimeoutInSeconds;
        }

        public delegate void CloudStorageAccountsSynchronizedEventHandler(object sender, CloudStorageAccountsSynchronizedEventArgs e);

        /// <summary>
        /// Raised on the startup thread or a timer thread, whichever ran the synchronization.
        /// Handlers run there.
        /// </summary>
        public event CloudStorageAccountsSynchronizedEventHandler CloudStorageAccountsSynchronized;

        /// <summary>
        /// Thread.Start throws if the thread was already started, so this can succeed only once per
        /// instance.
        /// </summary>
        public void Start()
        {
            thread.Start();
        }

        public void Stop()
        {
            // Aborts the startup thread if it is still in its first run, then stops, unhooks and
            // closes the timer, so no further elapsed runs are scheduled.
            thread.Abort();
            timer.Stop();
            timer.Elapsed -= OnTimerElapsed;
            timer.Close();
        }

        private void Startup()
        {
            try
            {
                Synchronize();
            }
            catch (Exception exception)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(exception, "Error");
            }

            // The timer starts after the first run, also when that run threw and was logged, so
            // later runs are still scheduled.
            timer.Start();
        }

        private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Stopping the timer while the run is in progress stops elapsed events from
                // overlapping when a run takes longer than the interval. A run that throws is
                // logged and the timer is started again, so later runs still happen.
                timer.Stop();
                Synchronize();
            }
            catch (System.Exception exception)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(exception, "Error");
            }
            finally
            {
                timer.Start();
            }
        }

        private void Synchronize()
        {
            List<string> licenseKeys = new List<string>();

            // A new context per run keeps entity state from one run out of the next. A null
            // timeout is passed through unchanged.
            using (ManagementServerDatabase entities = new ManagementServerDatabase(databaseCommandTimeoutInSeconds))
            {
                StorageServerRepository storageServer = new StorageServerRepository(entities, mapper);
                // All repositories and the service below share this one context, so a run's reads
                // and updates go through the same unit of work.
                CloudStorageAccountRepository repository = new CloudStorageAccountRepository(entities, dateTimeProvider, storageServer);
                StorageServerGroupRepository storageServerGroup = new StorageServerGroupRepository(entities, mapper, storageServer);
                UserRepository userRepository = new UserRepository(entities, mapper, storageServerGroup);
                CloudStorageAccountService service = new CloudStorageAccountService(
                    entities,
                    mapper,
                    repository,
                    storageServer,
                    licenseService,
                    dateTimeProvider,
                    storageServerGroup,
                    userRepository,
                    loggerFactory.CreateLogger<Services.BLL.Services.CloudStorageAccountService>());

                // If fetching the accounts throws, the exception leaves Synchronize, no event is
                // raised, and the caller logs it as an error.
                foreach (cloud_storage_account source in repository.GetCloudStorageAccounts())
                {
                    // A failing account is logged as a warning, its key is not collected, and the
                    // loop goes on with the remaining accounts.
                    try
                    {
                        if (service.UpdateCloudStorageAccount(source))
                        {
                            // Keys are not de-duplicated, so accounts sharing a license key add it
                            // more than once.
                            licenseKeys.Add(source.BackupClientLicenseKey);
                        }
                    }
                    catch (Exception exception)
                    {
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(exception, "Warning");
                    }
                }
            }

            // Raised even when no account was updated, with an empty list. The null-conditional
            // call skips it when there are no subscribers.
            this.CloudStorageAccountsSynchronized?.Invoke(this, new CloudStorageAccountsSynchronizedEventArgs { LicenseKeys = licenseKeys });
        }
    }
}
