/*
 * A data contract for one path in a custom selection. CustomSelectionId links it to its parent,
 * and the custom_selection object is also serialized with each path when it is set.
 */
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Represents a path that belongs to a custom selection.
    /// </summary>
    [DataContract(Name = "custom_selection_paths", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class custom_selection_paths
    {
        [DataMember]
        public long CustomSelectionPathId { get; set; }

        [DataMember]
        public long CustomSelectionId { get; set; }

        [DataMember]
        public string SelectionType { get; set; }

        [DataMember]
        public string SelectionPath { get; set; }

        /// <summary>
        /// Because the parent is a DataMember, every serialized path carries a full copy of it when
        /// the property is not null.
        /// </summary>
        [DataMember]
        public virtual custom_selection custom_selection { get; set; }
    }
}
