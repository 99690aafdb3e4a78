using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Models
{
	/// <summary>
	/// Adds registration options to the mail server settings used to send the notification.
	/// </summary>
	public class UserRegistrationApplicationSettings : EmailServerSettings
	{
		#region user configurable fields

		/// <summary>
		/// Flag indicating this server should create cloud storage accounts based on requests received from the registration API.
		/// </summary>
		public bool AllowUserRegistration { get; set; }

		public string UserRegistrationNotificationSubject { get; set; }

		public string UserRegistrationNotificationBody { get; set; }

		#endregion
	}
}
