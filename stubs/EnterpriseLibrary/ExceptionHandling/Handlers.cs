// Stands in for Microsoft Enterprise Library 5 Exception Handling (ReplaceHandler, WrapHandler and, from the
// Logging integration, LoggingExceptionHandler).
using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    /// <summary>Replaces the exception by a new one of the given type with the given message.</summary>
    public class ReplaceHandler : IExceptionHandler
    {
        private readonly string exceptionMessage;
        private readonly Type replaceExceptionType;

        public ReplaceHandler(string exceptionMessage, Type replaceExceptionType)
        {
            this.exceptionMessage = exceptionMessage;
            this.replaceExceptionType = replaceExceptionType;
        }

        public Exception HandleException(Exception exception, Guid handlingInstanceId)
        {
            return (Exception)Activator.CreateInstance(replaceExceptionType, ExceptionText.Message(exceptionMessage, exception, handlingInstanceId));
        }
    }

    /// <summary>Wraps the exception as the inner exception of a new one of the given type with the given message.</summary>
    public class WrapHandler : IExceptionHandler
    {
        private readonly string exceptionMessage;
        private readonly Type wrapExceptionType;

        public WrapHandler(string exceptionMessage, Type wrapExceptionType)
        {
            this.exceptionMessage = exceptionMessage;
            this.wrapExceptionType = wrapExceptionType;
        }

        public Exception HandleException(Exception exception, Guid handlingInstanceId)
        {
            return (Exception)Activator.CreateInstance(wrapExceptionType, ExceptionText.Message(exceptionMessage, exception, handlingInstanceId), exception);
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Logging
{
    using TraceEventType = Microsoft.Practices.EnterpriseLibrary.Logging.Diagnostics.TraceEventType;

    /// <summary>Writes the exception, with its handling instance id, through the Logger and passes it on unchanged.</summary>
    public class LoggingExceptionHandler : IExceptionHandler
    {
        private readonly string logCategory;
        private readonly int eventId;
        private readonly TraceEventType severity;
        private readonly string title;
        private readonly int priority;

        public LoggingExceptionHandler(string logCategory, int eventId, TraceEventType severity, string title, int priority)
        {
            this.logCategory = logCategory;
            this.eventId = eventId;
            this.severity = severity;
            this.title = title;
            this.priority = priority;
        }

        public Exception HandleException(Exception exception, Guid handlingInstanceId)
        {
            var entry = new LogEntry
            {
                Message = "HandlingInstanceID: " + handlingInstanceId + Environment.NewLine +
                          "An exception of type '" + exception.GetType().FullName + "' occurred and was caught." + Environment.NewLine +
                          exception,
                EventId = eventId,
                Severity = severity,
                Title = title,
                Priority = priority
            };
            entry.Categories.Add(logCategory);
            Logger.Write(entry);
            return exception;
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    internal static class ExceptionText
    {
        /// <summary>The configured message with {handlingInstanceID} filled in; the original message when none is configured.</summary>
        public static string Message(string configured, Exception exception, Guid handlingInstanceId)
        {
            return string.IsNullOrEmpty(configured) ? exception.Message : configured.Replace("{handlingInstanceID}", handlingInstanceId.ToString());
        }
    }
}
