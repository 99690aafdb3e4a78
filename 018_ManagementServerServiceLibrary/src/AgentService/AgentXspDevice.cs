using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Represents a storage device that exists on a vault.
    /// </summary>
    [DataContract(Name = "AgentXspDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentXspDevice : AgentDevice
    {
        /// <summary>
        /// Gets or sets the root path of the device.
        /// </summary>
        /// <value>The root path.</value>
        [DataMember]
        public string RootPath { get; set; }

        /// <summary>
        /// Gets or sets the IP address of the device.
        /// </summary>
        /// <value>The IP address.</value>
        [DataMember]
        public string IPAddress { get; set; }

        /// <summary>
        /// Gets or sets the user name to access the device.
        /// </summary>
        /// <value>The user name.</value>
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password to access the device.
        /// </summary>
        /// <value>The password.</value>
        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to specify credentials.
        /// </summary>
        /// <value><c>true</c> if to specify credentials; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool SpecifyCredentials { get; set; }

        /// <summary>
        /// Gets or sets the secret key to use with the device.
        /// </summary>
        /// <value>The secret key.</value>
        [DataMember]
        public string SecretKey { get; set; }

        /// <summary>
        /// Gets or sets the secret key hint.
        /// </summary>
        [DataMember]
        public string SecretKeyHint { get; set; }

        /// <summary>
        /// Gets or sets the encryption type to use with the device.
        /// </summary>
        /// <value>The encryption type.</value>
        [DataMember]
        public long EncryptionType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to specify the secret key.
        /// </summary>
        /// <value><c>true</c> if to specify the secret key; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool SpecifySecretKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to force use of the passwrod for encryption key.
        /// </summary>
        /// <value><c>true</c> if to force use of the password; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ForceUsePasswordForKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to force secret key to be set.
        /// </summary>
        /// <value><c>true</c> if to force the secret key; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ForceSetSecretKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to force DES encryption.
        /// </summary>
        /// <value><c>true</c> if to force DES; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ForceDESEncryption { get; set; }

        /// <summary>
        /// Gets or sets the backup directory.
        /// </summary>
        /// <value>The backup dir.</value>
        [DataMember]
        public string BackupDir { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to send deleted files.
        /// </summary>
        /// <value><c>true</c> if to send deleted files; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool SendDeletedFiles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to backup secret files.
        /// </summary>
        /// <value><c>true</c> if to backup secret files; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool SecretBlockBackup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether bandwidth is limited.
        /// </summary>
        /// <value><c>true</c> if bandwidth is limited; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool BandwidthLimited { get; set; }

        /// <summary>
        /// Gets or sets the bandwidth value limit.
        /// </summary>
        /// <value>The bandwidth value.</value>
        [DataMember]
        public long BandwidthValue { get; set; }

        /// <summary>
        /// Gets or sets the throttle value.
        /// </summary>
        /// <value>The throttle value.</value>
        [DataMember]
        public long ThrottleValue { get; set; }

        /// <summary>
        /// Gets or sets the vault server port.
        /// </summary>
        /// <value>The server port.</value>
        [DataMember]
        public long ServerPort { get; set; }        
    }
}
