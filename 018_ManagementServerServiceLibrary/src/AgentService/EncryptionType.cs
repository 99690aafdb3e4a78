using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// The values are not contiguous: the AES values start at 0x09. Each value must stay exactly as
    /// it is, because the serialised byte identifies the algorithm.
    /// </summary>
    [DataContract(Name = "EncryptionType", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    /// <summary>
    /// How to encrypt the backup files as they are backed up
    /// </summary>
    public enum EncryptionType : byte
    {
        /// <summary>
        /// Don't encrypt files
        /// </summary>
        [EnumMember]
        None = 0x0,

        /// <summary>
        /// Encrypt files using blowfish
        /// </summary>
        [EnumMember]
        Blowfish = 0x1,

        /// <summary>
        /// Encrypt files using AES128
        /// </summary>
        [EnumMember]
        AES128 = 0x09,

        /// <summary>
        /// Encrypt files using AES192
        /// </summary>
        [EnumMember]
        AES192 = 0x0A,

        /// <summary>
        /// Encrypt files using AES256
        /// </summary>
        [EnumMember]
        AES256 = 0x0B,
    }
}
