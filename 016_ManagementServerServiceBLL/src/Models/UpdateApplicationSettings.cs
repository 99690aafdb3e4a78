/*
 * Single setting for whether the application checks for updates automatically.
 */
namespace ManagementServer.Service.BLL.Models
{
	public class UpdateApplicationSettings
	{
		#region user configurable fields

		public bool AutomaticallyCheckForUpdates { get; set; }

		#endregion
	}
}
