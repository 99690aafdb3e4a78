/*
 * Reads the recalculation interval from the application_settings table and derives the enabled
 * state and the wait times from it. Each query opens its own DI scope and database context, so a
 * changed setting is seen on the next call.
 */
using System;
using System.Threading;
using System.Linq;
using ManagementServer.Database.Model;
using Microsoft.Extensions.DependencyInjection;

namespace ManagementServer.Web.Infrastructure.CloudStorageAccounts
{
	public class PeriodicRecalculateUsedSpaceBackgroundServiceOptions : IPeriodicRecalculateUsedSpaceBackgroundServiceOptions
	{
		private readonly IServiceScopeFactory serviceScopeFactory;

		public PeriodicRecalculateUsedSpaceBackgroundServiceOptions(
			IServiceScopeFactory serviceScopeFactory)
		{
			this.serviceScopeFactory = serviceScopeFactory;
		}

		public bool IsEnabled()
		{
			var intervalInTicks = this.GetIntervalInTicks();
			// A missing or unparsable setting counts as disabled, as does the value -10000, which
			// is Timeout.InfiniteTimeSpan (-1 ms) expressed in ticks.
			return intervalInTicks != null && intervalInTicks != Timeout.InfiniteTimeSpan.Ticks;
		}

		public TimeSpan? GetInterval()
		{
			var intervalInTicks = this.GetIntervalInTicks();
			if (intervalInTicks == null)
			{
				return null;
			}

			// The setting is in ticks, 10,000,000 per second, so for example "36000000000" gives
			// one hour.
			return TimeSpan.FromTicks(intervalInTicks.Value);
		}

		public TimeSpan GetIntervalWhenDisabled()
		{
			// When disabled check again after 5 minutes
			// (if user updates the settings the value will be updated no longer than 5 minutes after the setting was modified).
			return TimeSpan.FromMinutes(5);
		}

		private long? GetIntervalInTicks()
		{
			using (var scope = this.serviceScopeFactory.CreateScope())
			{
				var serviceProvider = scope.ServiceProvider;
				using (var context = serviceProvider.GetRequiredService<ManagementServerDatabase>())
				{
					// SingleOrDefault returns null when no row has this name and throws if several
					// rows do.
					var applicationSetting = context.application_settings.SingleOrDefault(x => x.SettingName == "PeriodicallyRecalculateUsedSpaceIntervalInTicks");
					if (applicationSetting == null)
					{
						return null;
					}

					var settingValue = applicationSetting.SettingValue;
					if (!long.TryParse(settingValue, out var periodicallyRecalculateUsedSpaceIntervalInTicks))
					{
						return null;
					}

					return periodicallyRecalculateUsedSpaceIntervalInTicks;
				}
			}
		}
	}
}
