using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.BackupClientSetupInstallers.Create.Examples
{
    /// <summary>
    /// Sample response for the <see cref="BackupClientSetupInstaller"/>.
    /// </summary>
    public class BackupClientSetupInstallerResponseExample : BackupClientSetupInstaller
    {
        /// <summary>
        /// Creates an instance of the example.
        /// </summary>
        public BackupClientSetupInstallerResponseExample(string applicationBaseUrl)
        {
            ODataContext = $"{applicationBaseUrl}/api/$metadata#BackupClientSetupInstallers/$entity";
        }

        /// <summary>
        /// Example is serialized with context 
        /// </summary>
        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
