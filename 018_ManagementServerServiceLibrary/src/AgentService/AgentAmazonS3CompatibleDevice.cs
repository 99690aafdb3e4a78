/*
 * Data contract for an S3-compatible storage device, adding endpoint, credential, bucket, account
 * and backup-target fields to the shared AgentDevice members.
 */
using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Its contract namespace differs from the other device contracts, and the serializer matches
    /// on both name and namespace, so both must equal what the peer expects.
    /// </summary>
    [DataContract(Name = "AgentAmazonS3CompatibleDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL.Models.Agent.Devices")]
    public class AgentAmazonS3CompatibleDevice : AgentDevice
    {
        [DataMember]
        public string URL { get; set; }

        [DataMember]
        public string AccessKeyId { get; set; }

        [DataMember]
        public string SecretAccessKey { get; set; }

        [DataMember]
        public string BucketName { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string BackupDirectory { get; set; }

        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public bool Managed { get; set; }

        [DataMember]
        public string EncryptionKey { get; set; }

        /// <summary>
        /// Nullable, so a missing quota travels as null rather than zero.
        /// </summary>
        [DataMember]
        public int? QuotaInGigabytes { get; set; }

        [DataMember]
        public DateTime? BackupClientLicenseExpirationDate { get; set; }
    }
}
