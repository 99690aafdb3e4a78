/*
 * Cached LoggerMessage delegates for the used-space recalculation service, with event ids 1 to 3.
 * Each extension method calls one delegate, which avoids reparsing the message template on every
 * log call.
 */
using Microsoft.Extensions.Logging;
using System;

namespace ManagementServer.Web.Extensions
{
    public static class LoggerExtensions
    {
        /// <summary>
        /// Started and completed are logged at Information level and pass null as the exception.
        /// </summary>
        private static readonly Action<ILogger, Exception> RecalculateUsedSpaceStartedAction = LoggerMessage.Define(
            LogLevel.Information,
            new EventId(1),
            "Periodic recalculation of used space background service has started.");

        private static readonly Action<ILogger, Exception> RecalculateUsedSpaceCompletedAction = LoggerMessage.Define(
            LogLevel.Information,
            new EventId(2),
            "Periodic recalculation of used space background service has completed.");

        /// <summary>
        /// Failure is logged at Error level, and the exception goes through to the log entry.
        /// </summary>
        private static readonly Action<ILogger, Exception> RecalculateUsedSpaceFailedAction = LoggerMessage.Define(
            LogLevel.Error,
            new EventId(3),
            "Periodic recalculation of used space background service failed.");

        public static void RecalculateUsedSpaceStarted(this ILogger logger)
        {
            RecalculateUsedSpaceStartedAction(logger, null);
        }

        public static void RecalculateUsedSpaceCompleted(this ILogger logger)
        {
            RecalculateUsedSpaceCompletedAction(logger, null);
        }

        /// <summary>
        /// ex is passed unchanged, so a null ex logs the message with no exception.
        /// </summary>
        public static void RecalculateUsedSpaceFailed(this ILogger logger, Exception ex)
        {
            RecalculateUsedSpaceFailedAction(logger, ex);
        }
    }
}
