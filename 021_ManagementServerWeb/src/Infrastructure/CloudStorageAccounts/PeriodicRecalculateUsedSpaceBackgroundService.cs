/*
 * Runs a hosted loop that initializes the used-space recalculation service once, then keeps
 * recalculating storage server and cloud storage account properties until the host stops. The
 * options are read again on every pass, so enabling, disabling or changing the interval takes
 * effect at the next wake-up without a restart.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ManagementServer.Web.Common.CloudStorageAccounts;
using ManagementServer.Web.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.Infrastructure.CloudStorageAccounts
{
    public sealed class PeriodicRecalculateUsedSpaceBackgroundService : BackgroundService
	{
		private readonly ILogger<PeriodicRecalculateUsedSpaceBackgroundService> logger;
		private readonly IRecalculateUsedSpaceService recalculateUsedSpaceService;
		private readonly IPeriodicRecalculateUsedSpaceBackgroundServiceOptions options;

		public PeriodicRecalculateUsedSpaceBackgroundService(
			ILogger<PeriodicRecalculateUsedSpaceBackgroundService> logger,
			IRecalculateUsedSpaceService recalculateUsedSpaceService,
			IPeriodicRecalculateUsedSpaceBackgroundServiceOptions options)
		{
			this.logger = logger;
			this.recalculateUsedSpaceService = recalculateUsedSpaceService;
			this.options = options;
		}

		internal async Task InternalExecuteAsync(CancellationToken stoppingToken)
		{
			await recalculateUsedSpaceService.InitializeAsync(stoppingToken);

			while (!stoppingToken.IsCancellationRequested)
			{
				TimeSpan? intervalToWait;
				if (options.IsEnabled())
				{
					logger.RecalculateUsedSpaceStarted();
					// Exceptions from one pass are logged and swallowed so the loop keeps running;
					// errors from InitializeAsync above are not caught here.
					try
					{
						recalculateUsedSpaceService.RecalculateStorageServerAndCloudStorageAccountProperties(stoppingToken);
						logger.RecalculateUsedSpaceCompleted();
					}
					catch (Exception ex)
					{
						logger.RecalculateUsedSpaceFailed(ex);
					}

					intervalToWait = options.GetInterval();
				}
				else
				{
					intervalToWait = options.GetIntervalWhenDisabled();
				}

				// Cancelling the token during this wait makes Task.Delay throw, which ends the
				// loop instead of the while condition.
				await Task.Delay(intervalToWait.Value, stoppingToken);
			}
		}

		// Override ExecuteAsync instead of StartAsync, so the work does not block startup of the application.
		protected override async Task ExecuteAsync(CancellationToken stoppingToken)
		{
			// Yielding first makes ExecuteAsync return to the host before InitializeAsync runs,
			// even when its first part would complete synchronously.
			await Task.Yield();

			await InternalExecuteAsync(stoppingToken);
		}
    }
}
