/*
 * Requests an OAuth2 access token from the backup server with the password grant, and parses the
 * JSON reply.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using UrlCombineLib;

namespace ManagementServer.BackupServerClient
{
	public class BackupServerOAuthClient
	{
		private readonly Uri requestUri;

		public BackupServerOAuthClient(string baseUri)
		{
			// The token endpoint is fixed at construction as the base address plus
			// api/oauth2/token.
			this.requestUri = new Uri(UrlCombine.Combine(baseUri, "api/oauth2/token"));
		}

		public OAuth2TokenResult GetToken(string username, string password)
		{
			var dict = new Dictionary<string, string>();
			dict.Add("grant_type", "password");
			dict.Add("username", username);
			dict.Add("password", password);

			using (var httpClient = new HttpClient())
			{
				var content = new FormUrlEncodedContent(dict);
				var request = new HttpRequestMessage(HttpMethod.Post, requestUri) { Content = content };
				// The send and the read both block, and the HTTP status is not checked, so a
				// failure shows only in the parsed result's Error fields.
				var response = httpClient.SendAsync(request).Result;
				var tokenResult = JsonConvert.DeserializeObject<OAuth2TokenResult>(response.Content.ReadAsStringAsync().Result);

				return tokenResult;
			}
		}
	}
}
