/*
 * Adds the backup-specific options to the shared filter, logging, email and run-as settings
 * inherited from BasePolicySettings. The type is marked obsolete in favor of BackupPolicySetting2.
 * Its KnownType entry lets the serializer accept a BackupPolicySetting2 wherever this type is
 * declared.
 */
using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Serialized data is matched to this class by its contract name and namespace, so changing
    /// either one stops existing payloads from deserializing into it.
    /// </summary>
    [DataContract(Name = "BackupPolicySetting", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [KnownType(typeof(BackupPolicySetting2))]
    [Obsolete("Kept for backward compatibility for agents prior to 19.8.611. Use the BackupPolicySetting2 type instead.")]
    public class BackupPolicySetting : BasePolicySettings
    {
        /// <summary>
        /// Gets or sets the policy id.
        /// </summary>
        /// <value>The policy id.</value>
        [DataMember]
        public long PolicyId { get; set; }

        [DataMember]
        public bool BackupDeviceDLMEnable { get; set; }

        [DataMember]
        public bool IsDrSet { get; set; }

        [DataMember]
        public bool BackupForceDatabaseFull { get; set; }

        [DataMember]
        public bool BackupEnableVSS { get; set; }

        [DataMember]
        public bool BackupACL { get; set; }

        [DataMember]
        public bool BackupVerify { get; set; }

        [DataMember]
        public bool BackupEncryptFiles { get; set; }

        [DataMember]
        public bool BackupCompressFiles { get; set; }

        [DataMember]
        public bool BackupEjectMedia { get; set; }

        [DataMember]
        public BackupWriteMode BackupWriteMode { get; set; }
        
        [DataMember]
        public bool BackupEmptyFolders { get; set; }

        /// <summary>
        /// No DataMember name is given, so each property here goes over the wire under its own
        /// property name; renaming a property changes the contract.
        /// </summary>
        [DataMember]
        public BackupType BackupType { get; set; }

        [DataMember]
        public int ChunkSize { get; set; }

        /// <summary>
        /// Both DR image members can be absent. A null DRImageType or DRBaseImageFilePath is
        /// serialized as null, not as a default value.
        /// </summary>
        [DataMember]
        public int? DRImageType { get; set; }

        [DataMember]
        public string DRBaseImageFilePath { get; set; }

        [DataMember]
        public EncryptionType EncryptionType { get; set; }
    }
}
