/*
 * Plugs an Audit.NET data provider into the global audit configuration that writes each audit
 * event as JSON text through EntLib5Logging rather than storing it. Every insert or replace
 * becomes one log call whose level depends on whether the event recorded an exception. A separate
 * JSON contract resolver drops stream-typed properties.
 */
using Audit.Core;
using Audit.Core.ConfigurationApi;
using EntLib5Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.IO;
using System.Reflection;

namespace ManagementServer.Service.WindowsServiceHost.Logging
{
    public static class EnterpriseLibraryLoggingConfiguratorExtensions
    {
        /// <summary>
        /// Replaces the process-wide Configuration.DataProvider immediately, so later audit scopes
        /// use this provider; the returned configurator only lets the caller chain a creation
        /// policy.
        /// </summary>
        public static ICreationPolicyConfigurator UseEnterpriseLibraryLogging(this IConfigurator configurator)
        {
            Configuration.DataProvider = new EnterpriseLibraryLoggingDataProvider();

            return new CreationPolicyConfigurator();
        }
    }

    class EnterpriseLibraryLoggingDataProvider : AuditDataProvider
    {
        public override object InsertEvent(AuditEvent auditEvent)
        {
            // Nothing is stored, so a fresh GUID serves as the event id; it is written into the
            // logged JSON and returned for later replace calls.
            var guid = Guid.NewGuid();

            Log(auditEvent, guid);

            return guid;
        }

        public override void ReplaceEvent(object eventId, AuditEvent auditEvent)
        {
            Log(auditEvent, eventId);
        }

        private string GetLogLevel(AuditEvent auditEvent)
        {
            if (auditEvent.Environment.Exception == null)
            {
                return "Debug";
            }

            return "Error";
        }

        private object GetLogObject(AuditEvent auditEvent, object eventId)
        {
            if (eventId != null)
            {
                // Writes the id into the event's own CustomFields, so inserted and replaced
                // entries of one event share an EventId in the log; a null id adds nothing.
                auditEvent.CustomFields["EventId"] = eventId;
            }

            return auditEvent.ToJson();
        }

        private void Log(AuditEvent auditEvent, object eventId)
        {
            var logLevel = GetLogLevel(auditEvent);
            var logObject = GetLogObject(auditEvent, eventId);

            switch (logLevel)
            {
                case "Debug":
                    EntLib5Logging.Log.Debug(logObject.ToString(), null);
                    break;
                case "Warning":
                    EntLib5Logging.Log.Warn(logObject.ToString());
                    break;
                case "Error":
                    EntLib5Logging.Log.Error(logObject.ToString(), null, null);
                    break;
                default:
                    EntLib5Logging.Log.Info(logObject.ToString(), null);
                    break;
            }
        }
    }

    public class IgnoreStreamsResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);

            // Properties whose type is Stream or derives from it are ignored, so serialization
            // never reads stream contents.
            if (typeof(Stream).IsAssignableFrom(property.PropertyType))
            {
                property.Ignored = true;
            }

            return property;
        }
    }
}
