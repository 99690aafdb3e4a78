using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Older agents still exchange this contract, so its name, namespace and members must stay as
    /// they are. BackupPolicy2 is listed as a known type so a BackupPolicy2 can be sent where a
    /// BackupPolicy is declared.
    /// </summary>
    [DataContract(Name = "BackupPolicy", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [KnownType(typeof(BackupPolicy2))]
    [Obsolete("Kept for backward compatibility for agents prior to 19.8.611. Use the BackupPolicy2 type instead.")]
    public class BackupPolicy : BackupJob
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the basic policy data.
        /// </summary>
        /// <value>The basic policy data.</value>
        [DataMember]
        public BackupPolicyBasicData BasicData { get; set; }

        /// <summary>
        /// Gets or sets the policy target device.
        /// </summary>
        /// <value>The device.</value>
        [DataMember]
        public BackupPolicyDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the policy schedule.
        /// </summary>
        /// <value>The schedule.</value>
        [DataMember]
        public BackupPolicySchedule Schedule { get; set; }

        /// <summary>
        /// Gets or sets the policy selections.
        /// </summary>
        /// <value>The selections.</value>
        [DataMember]
        public List<BackupPolicySelection> Selections { get; set; }

        /// <summary>
        /// Gets or sets the policy settings.
        /// </summary>
        /// <value>The settings.</value>
        [DataMember]
        public BackupPolicySetting Settings { get; set; }
        
        /// <summary>
        /// Sent as a custom_selection from the ManagementServer.Database.Model contract namespace,
        /// not the BLL one used by the other members.
        /// </summary>
        [DataMember]
        public custom_selection CustomSelection { get; set; }

        #endregion
    }
}
