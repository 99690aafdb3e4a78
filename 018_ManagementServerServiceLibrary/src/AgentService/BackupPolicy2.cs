using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Derives from BackupPolicy so it can travel through members declared as the older type,
    /// adding only the newer settings.
    /// </summary>
    [DataContract(Name = "BackupPolicy2", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BackupPolicy2 : BackupPolicy
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the policy settings.
        /// </summary>
        /// <value>The settings 2.</value>
        [DataMember(Name = "Settings2")]
        public new BackupPolicySetting2 Settings { get; set; }

        #endregion
    }
}
