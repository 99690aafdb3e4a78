using System;

namespace ManagementServer.Web.Configuration
{
    /// <summary>
    /// Bound from the configuration section named by ManagementServiceClient; a null
    /// OperationTimeout leaves the client default in place.
    /// </summary>
    public class ManagementServiceClientOptions
    {
        /// <summary>
        ///     The name of the section in appsettings.json containing the management service client settings.
        /// </summary>
        public const string ManagementServiceClient = nameof(ManagementServiceClient);

        /// <summary>
        ///     <para>The endpoint address uri for the management service client.</para>
        ///     <para>Example: http://localhost:9999/ManagementService</para>
        /// </summary>
        public string EndpointAddressUri { get; set; }

        /// <summary>
        ///     Gets or sets the operation timeout used by the management service client.
        /// </summary>
        public TimeSpan? OperationTimeout { get; set; }

        /// <summary>
        ///     Whether the net.tcp binding uses a reliable session, as the service host's binding must too. The
        ///     management service hosted under Mono has none (Mono's WCF lacks reliable sessions), so the
        ///     settings here turn it off; with it on, an unreachable service is reported only after the
        ///     session's retries (about a minute).
        /// </summary>
        public bool ReliableSessionEnabled { get; set; } = true;
    }
}
