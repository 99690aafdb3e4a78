namespace ManagementServer.Service.BLL.Models
{
	/// <summary>
	/// Security settings that apply to outgoing client calls.
	/// </summary>
	public class SecurityApplicationSettings
	{
		#region user configurable fields

		/// <summary>
		/// If true instructs the WCF client to bypass SSL certificate checks
		/// </summary>
		public bool IgnoreSslCertificateErrors { get; set; }

		#endregion
	}
}
