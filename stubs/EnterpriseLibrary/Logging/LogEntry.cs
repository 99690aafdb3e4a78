// Stands in for Microsoft Enterprise Library 5 Logging (Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using TraceEventType = Microsoft.Practices.EnterpriseLibrary.Logging.Diagnostics.TraceEventType;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>One log message with its categories, severity and context.</summary>
    public class LogEntry
    {
        private static readonly int CurrentProcessId = Process.GetCurrentProcess().Id;
        private IDictionary<string, object> extendedProperties;

        public LogEntry()
        {
            Categories = new List<string>();
            Priority = -1;
            Severity = TraceEventType.Information;
            Title = string.Empty;
            TimeStamp = DateTime.UtcNow;
            MachineName = Environment.MachineName;
            ProcessId = CurrentProcessId;
        }

        public LogEntry(object message, string category, int priority, int eventId, System.Diagnostics.TraceEventType severity, string title, IDictionary<string, object> properties)
            : this()
        {
            Message = message == null ? null : message.ToString();
            Categories.Add(category);
            Priority = priority;
            EventId = eventId;
            // Enterprise Library's LogEntry keeps Severity as a System.Diagnostics.TraceEventType,
            // while this stub keeps its own enum. The cast carries the number across, so Error (2)
            // stays Error, because both enums declare the same values.
            Severity = (TraceEventType)severity;
            Title = title;
            ExtendedProperties = properties;
        }

        public string Message { get; set; }

        public ICollection<string> Categories { get; set; }

        public int Priority { get; set; }

        public int EventId { get; set; }

        public TraceEventType Severity { get; set; }

        public string Title { get; set; }

        /// <summary>UTC time the entry was made.</summary>
        public DateTime TimeStamp { get; set; }

        public string MachineName { get; set; }

        public int ProcessId { get; set; }

        /// <summary>Name/value pairs written with the entry; never null when read.</summary>
        public IDictionary<string, object> ExtendedProperties
        {
            get { return extendedProperties ?? (extendedProperties = new Dictionary<string, object>()); }
            set { extendedProperties = value; }
        }

        public override string ToString()
        {
            return new TextFormatter().Format(this);
        }
    }
}
