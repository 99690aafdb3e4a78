// Stands in for Microsoft Enterprise Library 5 Logging (Microsoft.Practices.EnterpriseLibrary.Logging.Logger).
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>
    /// Static facade over one LogWriter: the one set by SetLogWriter, else the one the container builds from the
    /// application's loggingConfiguration section (ActivationException when there is none).
    /// </summary>
    public static class Logger
    {
        private static readonly object SyncRoot = new object();
        private static LogWriter writer;

        private static LogWriter Writer
        {
            get
            {
                lock (SyncRoot)
                {
                    return writer ?? (writer = EnterpriseLibraryContainer.Current.GetInstance<LogWriter>());
                }
            }
        }

        public static void SetLogWriter(LogWriter logWriter, bool throwIfSet = true)
        {
            lock (SyncRoot)
            {
                if (writer != null && throwIfSet)
                {
                    throw new InvalidOperationException("The LogWriter is already set.");
                }
                writer = logWriter;
            }
        }

        public static bool IsLoggingEnabled()
        {
            return Writer.IsLoggingEnabled();
        }

        /// <summary>Writes the message under the writer's default category.</summary>
        public static void Write(object message)
        {
            Write(new LogEntry { Message = message == null ? null : message.ToString() });
        }

        public static void Write(object message, string category)
        {
            var entry = new LogEntry { Message = message == null ? null : message.ToString() };
            entry.Categories.Add(category);
            Write(entry);
        }

        public static void Write(LogEntry log)
        {
            Writer.Write(log);
        }
    }
}
