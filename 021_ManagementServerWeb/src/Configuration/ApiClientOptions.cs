using System;

namespace ManagementServer.Web.Configuration
{
    /// <summary>
    /// Bound from configuration; a null Timeout means no override of the client default.
    /// </summary>
    public class ApiClientOptions
    {
        /// <summary>
        ///     The per-request timeout for the proxied API client.
        ///     If there is a legitimate need for a single request to block the thread for a
        ///     period of time, override the default per-request timeout here.
        /// </summary>
        public TimeSpan? Timeout { get; set; }
    }
}
