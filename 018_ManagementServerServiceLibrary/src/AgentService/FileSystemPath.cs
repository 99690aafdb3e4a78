using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Base class for paths.
    /// </summary>
    [DataContract(Name = "FileSystemPath", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(LocalPath))]
    [KnownType(typeof(NetworkPath))]
    public abstract class FileSystemPath
    {
        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        [DataMember]
        public string Path { get; set; }
    }
}
