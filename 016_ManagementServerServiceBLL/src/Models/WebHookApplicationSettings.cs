/*
 * Settings that switch the webhook receiver on and hold its secret key.
 */
namespace ManagementServer.Service.BLL.Models
{
	public class WebHookApplicationSettings
	{
		#region user configurable fields

		public bool EnableWebHookReceiver { get; set; }

		public string WebHookReceiverSecretKey { get; set; }

		#endregion
	}
}
