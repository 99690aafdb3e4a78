/*
 * A user on a storage server, with its group, name, used bytes and computer count.
 */
namespace ManagementServer.Service.BLL.Models
{
	public class StorageServerUser
	{
		public long StorageServerUserId { get; set; }
		public long StorageServerId { get; set; }
		public long GroupId { get; set; }

		public string UserName { get; set; }
		public long UsedBytes { get; set; }
		public short NumberOfComputers { get; set; }
	}
}
