/*
 * Group entity as the API exchanges it, with navigation collections to its users, notes, setup
 * installers and software publisher certificates.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// A group of agents; users, notes and installers are filled only when expanded.
    /// </summary>
    public class Group
    {
        [Key]
        public long GroupId { get; set; }

        public string GroupName { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Nullable, so a group may have no parent; otherwise it holds the GroupId of its parent.
        /// </summary>
        public long? ParentGroupId { get; set; }

        public virtual ICollection<User> Users { get; set; }

        public virtual ICollection<GroupNote> Notes { get; set; }

        public virtual ICollection<BackupClientSetupInstaller> BackupClientSetupInstallers { get; set; }

        public virtual ICollection<SoftwarePublisherCertificates.GroupSoftwarePublisherCertificate> SoftwarePublisherCertificates { get; set; }

        /// <summary>
        /// JSON members with no matching property are collected here on read and written back on
        /// write; the whole dictionary is omitted when null.
        /// </summary>
        [JsonExtensionData]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, object> ExtensionData { get; set; }
    }
}
