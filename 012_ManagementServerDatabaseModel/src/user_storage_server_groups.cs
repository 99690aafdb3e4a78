using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// A group of the ObnoLor storage server that a user may see. GroupId is the storage server's
    /// own group id, not a row of the groups table. The key includes UserId, so removing a row from
    /// user.StorageServerGroups deletes it.
    /// </summary>
    [Table("user_storage_server_groups")]
    public class user_storage_server_groups
    {
        [Key, Column(Order = 0)]
        public long UserId { get; set; }

        [Key, Column(Order = 1)]
        public long StorageServerId { get; set; }

        [Key, Column(Order = 2)]
        public long GroupId { get; set; }

        [ForeignKey("UserId")]
        public virtual user user { get; set; }
    }
}
