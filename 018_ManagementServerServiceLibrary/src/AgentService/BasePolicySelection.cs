using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Base class that represents an customer-defined selection item.
    /// </summary>
    [DataContract(Name = "BasePolicySelection", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BasePolicySelection
    {
        /// <summary>
        /// Gets or sets the type of the selection.
        /// </summary>
        /// <value>The type of the selection.</value>
        [DataMember]
        public string SelectionType { get; set; }

        /// <summary>
        /// Gets or sets the path to be backed up.
        /// </summary>
        /// <value>The path.</value>
        [DataMember]
        public string Path { get; set; }
    }
}
