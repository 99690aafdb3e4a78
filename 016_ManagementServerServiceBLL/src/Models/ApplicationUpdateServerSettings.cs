using System;

namespace ManagementServer.Service.BLL.Models
{
	/// <summary>
	/// Settings for the server that is queried for product updates; the address and release
	/// channels can only be set from inside this assembly.
	/// </summary>
	public class ApplicationUpdateServerSettings
	{
		#region user configurable fields

		public Uri Url { get; internal set; }

		public string[] ProductUpdateReleaseChannels { get; internal set; }

		/// <summary>
		/// If true instructs the WCF client to bypass SSL certificate checks
		/// </summary>
		public bool IgnoreSslCertificateErrors { get; set; }

		#endregion
	}
}
