/*
 * Maps the access_token, error and error_description fields of the token endpoint's JSON reply
 * onto properties.
 */
using Newtonsoft.Json;

namespace ManagementServer.BackupServerClient
{
	public class OAuth2TokenResult
	{
		[JsonProperty(PropertyName = "access_token")]
		public string AccessToken { get; set; }

		[JsonProperty(PropertyName = "error")]
		public string Error { get; set; }

		[JsonProperty(PropertyName = "error_description")]
		public string ErrorDescription { get; set; }
	}
}
