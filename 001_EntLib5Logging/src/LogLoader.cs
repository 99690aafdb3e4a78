/*
 * Holds one shared LogWriter, created once when the type is first used. The private constructor
 * asks the Enterprise Library container for a configured LogWriter and, if resolution throws
 * ActivationException, builds a fallback writer instead. Callers reach the writer through
 * Instance.LogWriter.
 */
namespace EntLib5Logging
{
    using System.Collections.Generic;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Diagnostics;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;
    using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
    using Microsoft.Practices.ServiceLocation;

    /// <summary>
    /// Uses the Singleton pattern to provide access to a specified LogWriter.
    /// If no LogWriter is available the pattern will return an error safe
    /// default log writer that uses Isolated Storage with the category "Error"
    /// </summary>
    public class LogLoader
    {
        #region singleton pattern
        /// <summary>
        /// The CLR runs this initializer once, so every caller of Instance gets the same writer.
        /// </summary>
        private static readonly LogLoader Loader = new LogLoader();

        private LogLoader()
        {
            try
            {
                LogWriter = EnterpriseLibraryContainer.Current.GetInstance<LogWriter>();
            }
            catch (ActivationException)
            {
                // Only ActivationException is caught; any other exception escapes the static
                // initializer as a TypeInitializationException.
                ConfigureDefaultLogWriter();
            }
        }

        public static LogLoader Instance
        {
            get { return Loader; }
        }
        #endregion

        public LogWriter LogWriter { get; private set; }

        private void ConfigureDefaultLogWriter()
        {
            //for error logging
            var source = new LogSource(LogCategories.Error, SourceLevels.Error);
            var listener = new IsolatedStorageTraceListener(new IsolatedStorageLogEntryRepository("Enterprise Library Logging", 256));
            source.Listeners.Add(listener);

            var special = new LogSource("Empty");
            var tracers = new Dictionary<string, LogSource> { { LogCategories.Error, source } };
            var filters = new List<ILogFilter>();
            // DenyAllExceptAllowed lets only Error-category entries through, which matches the
            // single source mapped above.
            filters.Add(new CategoryFilter("Default Category Filter",
                new List<string> { LogCategories.Error }, CategoryFilterMode.DenyAllExceptAllowed));

            // The Error source also receives all events, while the listener-less Empty source
            // takes unprocessed entries and logging errors.
            LogWriter = new LogWriterImpl(filters, tracers,
                source, special, special, LogCategories.Information, true, false);
        }
    }
}
