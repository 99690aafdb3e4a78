using ManagementServer.Common;

namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// The agent's operating system as the agent last reported it.
    /// </summary>
    public class OperatingSystemInfo
    {
        public string Name { get; set; }

        public string Edition { get; set; }

        public string Version { get; set; }

        public string ServicePack { get; set; }

        public OperatingSystemProductType? Type { get; set; }

        /// <summary>
        /// "64-bit", "32-bit" or null when unknown.
        /// </summary>
        public string Architecture { get; set; }
    }
}
