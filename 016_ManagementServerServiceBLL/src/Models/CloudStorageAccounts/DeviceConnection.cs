/*
 * Carries a device connection request's identifiers for a cloud storage account.
 */
namespace ManagementServer.Service.BLL.Models.CloudStorageAccounts
{
	public class DeviceConnection
	{
		public string DeviceId { get; set; }
		public bool? NewDevice { get; set; }
		public uint? CloudStorageAccountDriverHandle { get; set; }
		public uint? DeviceType { get; set; }
		public string DeviceName { get; set; }

		/// <summary>
		/// Valid only when the driver handle is present and DeviceId is non-empty; NewDevice,
		/// DeviceType and DeviceName are not checked.
		/// </summary>
		public bool IsValid()
		{
			if (!CloudStorageAccountDriverHandle.HasValue
				|| string.IsNullOrEmpty(DeviceId))
			{
				return false;
			}
			return true;
		}
	}
}
