/*
 * A data contract for a named custom selection with include and exclude masks, serialized as
 * BackupPolicy.CustomSelection. It uses the Database.Model contract namespace, not the BLL
 * namespace used by the policy types, so its wire identity depends on that namespace and the
 * lowercase name.
 */
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Represents a named custom selection with include and exclude masks.
    /// </summary>
    [DataContract(Name = "custom_selection", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class custom_selection
    {
        [DataMember]
        public long CustomSelectionId { get; set; }

        [DataMember]
        public string CustomSelectionName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string IncludeMask { get; set; }

        [DataMember]
        public string ExcludeMask { get; set; }

        [DataMember]
        public int CustomSelectionType { get; set; }
    }
}
