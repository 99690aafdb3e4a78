/*
 * Data contract enum for choosing restore media by category, volume or backup set, numbered 0 to
 * 2.
 */
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL
{
    [DataContract(Name = "RestoreMediaType", Namespace = "http://alsanix/managementserver")]
    public enum RestoreMediaType : int
    {
        [EnumMember]
        Category = 0,
        [EnumMember]
        Volume = 1,
        [EnumMember]
        BackupSet = 2
    }
}
