/*
 * Exposes whether periodic used-space recalculation is enabled, its optional interval, and the
 * interval used while disabled.
 */
using System;

namespace ManagementServer.Web.Infrastructure.CloudStorageAccounts
{
    public interface IPeriodicRecalculateUsedSpaceBackgroundServiceOptions
    {
        bool IsEnabled();
        TimeSpan? GetInterval();
        TimeSpan GetIntervalWhenDisabled();
    }
}
