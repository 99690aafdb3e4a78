/*
 * Abstract path holding a single string. Its KnownType list lets members typed as FileSystemPath
 * carry local or network paths.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "FileSystemPath", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(LocalPath))]
    [KnownType(typeof(NetworkPath))]
    public abstract class FileSystemPath
    {
        [DataMember]
        public string Path { get; set; }
    }
}
