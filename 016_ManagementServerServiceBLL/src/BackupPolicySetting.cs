/*
 * Holds the backup options of one policy as a data contract; only properties marked DataMember are
 * serialized. The Obsolete attribute points callers to BackupPolicySetting2.
 */
using System;
using System.Runtime.Serialization;

using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL
{
    [Obsolete("Kept for backward compatibility for agents prior to 19.8.611. Use the BackupPolicySetting2 type instead.")]
    [DataContract]
    public class BackupPolicySetting : BasePolicySettings
    {
        /// <summary>
        /// Only objects built through this constructor get BackupEmptyFolders set to true.
        /// DataContractSerializer does not run constructors when deserializing, so a received
        /// object that lacks that member keeps false.
        /// </summary>
        public BackupPolicySetting()
        {
            BackupEmptyFolders = true;
        }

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

        [DataMember]
        public BackupType BackupType { get; set; }

        [DataMember]
        public int ChunkSize { get; set; }

        /// <summary>
        /// Null means no image type is set.
        /// </summary>
        [DataMember]
        public Nullable<int> DRImageType { get; set; }

        [DataMember]
        public string DRBaseImageFilePath { get; set; }

        [DataMember]
        public EncryptionType EncryptionType { get; set; }
    }
}
