// Stands in for Audit.NET's core (Audit.Core): the global configuration (Setup, DataProvider, JsonSettings), the
// configurator interfaces a data-provider extension returns, the data provider base class and the audit event with
// its environment, custom fields and JSON form.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Audit.Core
{
    /// <summary>Global audit settings: where audit events go and how they are written as JSON.</summary>
    public static class Configuration
    {
        public static AuditDataProvider DataProvider { get; set; }

        public static JsonSerializerSettings JsonSettings { get; set; } = new JsonSerializerSettings();

        public static ConfigurationApi.IConfigurator Setup()
        {
            return new ConfigurationApi.Configurator();
        }
    }

    /// <summary>Stores audit events: inserts a new one (returning its id) or replaces one stored before.</summary>
    public abstract class AuditDataProvider
    {
        public abstract object InsertEvent(AuditEvent auditEvent);

        public abstract void ReplaceEvent(object eventId, AuditEvent auditEvent);
    }

    public class AuditEvent
    {
        public AuditEventEnvironment Environment { get; set; } = new AuditEventEnvironment();

        [JsonExtensionData]
        public Dictionary<string, object> CustomFields { get; set; } = new Dictionary<string, object>();

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Configuration.JsonSettings);
        }
    }

    public class AuditEventEnvironment
    {
        /// <summary>The exception that ended the audited operation, as text; null when it ended normally.</summary>
        public string Exception { get; set; }
    }
}

namespace Audit.Core.ConfigurationApi
{
    /// <summary>The fluent start of the configuration; data-provider extensions hang off it.</summary>
    public interface IConfigurator
    {
    }

    /// <summary>What a data-provider extension returns: the choice of when events are written.</summary>
    public interface ICreationPolicyConfigurator
    {
    }

    public class Configurator : IConfigurator
    {
    }

    public class CreationPolicyConfigurator : ICreationPolicyConfigurator
    {
    }
}
