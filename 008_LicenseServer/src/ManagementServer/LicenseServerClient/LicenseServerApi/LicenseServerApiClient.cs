/*
 * Sends GET requests to the licence server's REST API and returns their JSON bodies. GetLicense
 * and GetLicenseActivationKey build an escaped path, and Get runs it synchronously on one shared
 * HttpClient and checks the status. Only GetLicense turns a 404 into null. Any other unsuccessful
 * status throws ApiException with the code and body.
 */
using System;
using System.Net;
using System.Net.Http;
using ManagementServer.LicenseServerClient.LicenseServer.Web.Models;
using Newtonsoft.Json;

namespace ManagementServer.LicenseServerClient.LicenseServerApi
{
    /// <summary>
    /// Client of the licence server's REST API under the given base URL (the server's "api" path).
    /// </summary>
    public class LicenseServerApiClient : ILicenseServerApiClient
    {
        /// <summary>
        /// Shared by every instance, so calls reuse one client instead of creating one per request.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();
        private readonly string baseUrl;

        public LicenseServerApiClient(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        public License GetLicense(string licenseKey)
        {
            // A null key is escaped as empty, which leaves the path "licenses/".
            string json = Get("licenses/" + Uri.EscapeDataString(licenseKey ?? string.Empty), true);
            return json == null ? null : JsonConvert.DeserializeObject<License>(json);
        }

        public string GetLicenseActivationKey(string licenseKey, string hardwareKey)
        {
            string json = Get("licenses/" + Uri.EscapeDataString(licenseKey ?? string.Empty) + "/activationkey?hardwareKey=" + Uri.EscapeDataString(hardwareKey ?? string.Empty), false);
            // The body is a JSON string literal, so deserializing it strips the quotes.
            return JsonConvert.DeserializeObject<string>(json);
        }

        private string Get(string path, bool notFoundIsNull)
        {
            // Blocks on the async call, and ConfigureAwait(false) keeps the continuation off the
            // caller's synchronization context.
            using (var response = HttpClient.GetAsync(baseUrl.TrimEnd('/') + "/" + path).ConfigureAwait(false).GetAwaiter().GetResult())
            {
                string content = response.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                // The body is read before this check, so ApiException below can carry it.
                if (response.StatusCode == HttpStatusCode.NotFound && notFoundIsNull)
                {
                    return null;
                }

                if (!response.IsSuccessStatusCode)
                {
                    throw new ApiException("The HTTP status code of the response was not expected (" + (int)response.StatusCode + ").", (int)response.StatusCode, content);
                }

                return content;
            }
        }
    }
}
