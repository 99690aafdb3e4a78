namespace EntLib5Logging
{
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using System.Collections.Generic;
    using System;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Diagnostics;

    /// <summary>
    /// Provides a very simple and easy to use interface to the Enterprise Library Logging data store.
    /// Can be customised to log any information you like.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Logs at Information severity; a null category falls back to the Information category, so
        /// callers can omit it.
        /// </summary>
        public static void Info(string message, string category = null)
        {
            if (category == null)
            {
                category = LogCategories.Information;
            }
            Write(message, category, TraceEventType.Information);
        }

        /// <summary>
        /// Logs at Verbose severity; a null category falls back to the Debug category.
        /// </summary>
        public static void Debug(string message, string category = null)
        {
            Write(message, category ?? LogCategories.Debug, TraceEventType.Verbose);
        }

        public static void Warn(string message)
        {
            Write(message, LogCategories.Warning, TraceEventType.Warning);
        }

        /// <summary>
        /// Logs the exception's full ToString text, including stack trace, under the Error
        /// category; a null exception throws before anything is written.
        /// </summary>
        public static void Error(Exception ex, IDictionary<string, object> extendedProperties = null)
        {
            Error(ex.ToString(), null, extendedProperties);
        }

        /// <summary>
        /// A null category becomes Error, so error messages always carry some category for the
        /// writer's filters to match.
        /// </summary>
        public static void Error(string message, string category = null, IDictionary<string, object> extendedProperties = null)
        {
            if (category == null)
            {
                category = LogCategories.Error;
            }
            Write(message, category, TraceEventType.Error, extendedProperties);
        }

        /// <summary>
        /// Every entry carries exactly one category; the default writer keeps only entries whose
        /// category is Error.
        /// </summary>
        private static void Write(string message, string category, TraceEventType severity, IDictionary<string, object> extendedProperties = null)
        {
            var logEntry = new LogEntry
            {
                Severity = severity,
                Message = message,
                ExtendedProperties = extendedProperties
            };
            logEntry.Categories.Add(category);
            // The writer is resolved once by the singleton, so the first log call fixes which
            // writer is used.
            LogLoader.Instance.LogWriter.Write(logEntry);
        }
    }
}
