/*
 * Extends CreateStorageServerViewModel with the StorageServerId that identifies the server being
 * edited.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.StorageServers
{
	public class EditStorageServerViewModel : CreateStorageServerViewModel
	{
		public long StorageServerId { get; set; }
	}
}
