/*
 * Network path that adds a user name and password, both serialized as plain strings, to the
 * inherited path string.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "NetworkPath", Namespace = "http://alsanix/managementserver")]
    public class NetworkPath : FileSystemPath
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }
    }
}
