// Stands in for Microsoft Enterprise Library 5 Logging (Microsoft.Practices.EnterpriseLibrary.Logging:
// LogWriter, LogWriterImpl, LogSource, LogWriterFactory).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;
using SourceLevels = Microsoft.Practices.EnterpriseLibrary.Logging.Diagnostics.SourceLevels;
using TraceEventType = Microsoft.Practices.EnterpriseLibrary.Logging.Diagnostics.TraceEventType;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public abstract class LogWriter : IDisposable
    {
        public abstract void Write(LogEntry log);

        public abstract bool IsLoggingEnabled();

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// Passes each entry that all filters allow to the log sources of its categories (each listener gets it once),
    /// to the all-events source, and to the not-processed source when a category has no source of its own.
    /// Failures of listeners, and entries whose categories match no source, are reported to the errors source.
    /// </summary>
    public class LogWriterImpl : LogWriter
    {
        private readonly List<ILogFilter> filters;
        private readonly IDictionary<string, LogSource> traceSources;
        private readonly LogSource allEventsTraceSource;
        private readonly LogSource notProcessedTraceSource;
        private readonly LogSource errorsTraceSource;
        private readonly string defaultCategory;
        private readonly bool logWarningsWhenNoCategoriesMatch;

        /// <summary>
        /// tracingEnabled is accepted but never stored or read, so it changes nothing here. In
        /// Enterprise Library it turns activity tracing through the Tracer on or off.
        /// </summary>
        public LogWriterImpl(IEnumerable<ILogFilter> filters, IDictionary<string, LogSource> traceSources,
            LogSource allEventsTraceSource, LogSource notProcessedTraceSource, LogSource errorsTraceSource,
            string defaultCategory, bool tracingEnabled, bool logWarningsWhenNoCategoriesMatch)
        {
            this.filters = filters.ToList();
            this.traceSources = traceSources;
            this.allEventsTraceSource = allEventsTraceSource;
            this.notProcessedTraceSource = notProcessedTraceSource;
            this.errorsTraceSource = errorsTraceSource;
            this.defaultCategory = defaultCategory;
            this.logWarningsWhenNoCategoriesMatch = logWarningsWhenNoCategoriesMatch;
        }

        public override bool IsLoggingEnabled()
        {
            var enabledFilter = filters.OfType<LogEnabledFilter>().FirstOrDefault();
            return enabledFilter == null || enabledFilter.Enabled;
        }

        public override void Write(LogEntry log)
        {
            try
            {
                if (log.Categories.Count == 0 && defaultCategory != null)
                {
                    log.Categories.Add(defaultCategory);
                }
                if (!filters.All(f => f.Filter(log)))
                {
                    return;
                }

                var sources = new List<LogSource>();
                var missing = new List<string>();
                foreach (var category in log.Categories)
                {
                    LogSource source;
                    if (traceSources.TryGetValue(category, out source))
                    {
                        sources.Add(source);
                    }
                    else
                    {
                        missing.Add(category);
                    }
                }
                if (allEventsTraceSource != null)
                {
                    sources.Add(allEventsTraceSource);
                }
                if (missing.Count > 0)
                {
                    if (notProcessedTraceSource != null)
                    {
                        sources.Add(notProcessedTraceSource);
                    }
                    if (logWarningsWhenNoCategoriesMatch)
                    {
                        ReportError("No trace source is configured for the categories '" + string.Join(", ", missing) + "' of the entry: " + log.Message, TraceEventType.Warning);
                    }
                }

                var done = new HashSet<TraceListener>();
                foreach (var source in sources)
                {
                    source.TraceData(log, done);
                }
            }
            catch (Exception ex)
            {
                ReportError("An error occurred while writing a log entry: " + ex + Environment.NewLine + "Entry: " + log.Message, TraceEventType.Error);
            }
        }

        private void ReportError(string message, TraceEventType severity)
        {
            if (errorsTraceSource == null)
            {
                return;
            }
            try
            {
                errorsTraceSource.TraceData(new LogEntry { Message = message, Severity = severity, Title = "Logging error" }, new HashSet<TraceListener>());
            }
            catch (Exception)
            {
                // The errors source itself failed; there is nowhere left to report to.
            }
        }

        public override void Dispose()
        {
            foreach (var listener in traceSources.Values.Concat(new[] { allEventsTraceSource, notProcessedTraceSource, errorsTraceSource })
                         .Where(s => s != null).SelectMany(s => s.Listeners).Distinct())
            {
                listener.Dispose();
            }
        }
    }

    /// <summary>A named set of trace listeners that receive the entries whose severity the source's level lets through.</summary>
    public class LogSource
    {
        public LogSource(string name) : this(name, SourceLevels.All)
        {
        }

        public LogSource(string name, SourceLevels level)
        {
            Name = name;
            Level = level;
            Listeners = new List<TraceListener>();
        }

        public string Name { get; private set; }

        public SourceLevels Level { get; private set; }

        public IList<TraceListener> Listeners { get; private set; }

        internal void TraceData(LogEntry log, HashSet<TraceListener> done)
        {
            if (((int)Level & (int)log.Severity) == 0)
            {
                return;
            }
            foreach (var listener in Listeners)
            {
                if (done.Add(listener))
                {
                    listener.TraceData(new TraceEventCache(), Name, (System.Diagnostics.TraceEventType)log.Severity, log.EventId, log);
                    // Every listener is flushed after each entry. Enterprise Library's LogSource
                    // flushes only when its autoFlush setting is on, which is the default, and
                    // this stub has no such setting.
                    listener.Flush();
                }
            }
        }
    }

    /// <summary>Builds the LogWriter that a configuration source's loggingConfiguration section describes.</summary>
    public class LogWriterFactory
    {
        private readonly IConfigurationSource configurationSource;

        public LogWriterFactory(IConfigurationSource configurationSource)
        {
            this.configurationSource = configurationSource;
        }

        public LogWriter Create()
        {
            return LoggingSettings.GetLoggingSettings(configurationSource).BuildLogWriter();
        }
    }
}
