/*
 * Exercises the web hook receiver over HTTP through the factory's client. The constructor stores
 * receiver settings with a known secret through the settings repository. Notification builds a
 * JSON POST body and signs it with HMAC-SHA256 under a given key. The single test expects 200 for
 * the matching key and 400 with "does not match" for another key. It also expects a GET echo of a
 * query value, and 403 when a header places the sender outside the safe list.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>The web hook receiver checks the HMAC-SHA256 signature of the body with the configured secret.</summary>
    public class WebHooksTests : IClassFixture<WebServerFactory>
    {
        private const string Secret = "0123456789abcdef0123456789abcdef0123";
        private readonly WebServerFactory factory;

        public WebHooksTests(WebServerFactory factory)
        {
            this.factory = factory;
            // The settings the Web Hook settings page stores (the secret encrypted), set through the business layer.
            factory.WithDatabase(database =>
            {
                var repository = new ManagementServer.Service.BLL.Repository.ApplicationSettingsRepository(database);
                // The receiver must be enabled, with this secret stored, before any notification
                // is sent.
                repository.UpdateWebHookSettings(new ManagementServer.Service.BLL.Models.WebHookApplicationSettings { EnableWebHookReceiver = true, WebHookReceiverSecretKey = Secret });
                // The lambda returns a value only because WithDatabase takes a function; the 0
                // carries no meaning.
                return 0;
            });
        }

        private static HttpRequestMessage Notification(string secret)
        {
            var body = "{\"Id\":\"1\",\"Attempt\":1,\"Notifications\":[{\"Action\":\"LicenseUpdated\",\"Licenses\":[]}]}";
            using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret));
            // The signature is the lowercase hex of the HMAC over the exact UTF-8 body bytes, so a
            // 32-byte hash gives 64 hex characters. Any change to the body string changes it.
            var signature = Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(body))).ToLowerInvariant();
            var request = new HttpRequestMessage(HttpMethod.Post, "api/WebHooks/incoming/webhook") { Content = new StringContent(body, Encoding.UTF8, "application/json") };
            // The header value is "sha256=" followed by the hex digest, e.g. "sha256=" plus 64
            // characters.
            request.Headers.Add("ms-signature", "sha256=" + signature);
            return request;
        }

        [Fact]
        public async Task SignedNotificationIsAcceptedAndAForgedOneRefused()
        {
            var client = factory.CreateBrowser();
            Assert.Equal(HttpStatusCode.OK, (await client.SendAsync(Notification(Secret))).StatusCode);

            // Same body, different key, so the digest differs and the receiver must reject it.
            var forged = await client.SendAsync(Notification("another-secret-another-secret-another"));
            Assert.Equal(HttpStatusCode.BadRequest, forged.StatusCode);
            Assert.Contains("does not match", await forged.Content.ReadAsStringAsync());

            Assert.Equal("hello", await client.GetStringAsync("api/WebHooks/incoming/webhook?echo=hello"));

            // A sender outside the safe list (AdminSafeList) is refused whatever it signs.
            var outsider = Notification(Secret);
            // Signed with the right key, so a 403 here can only come from the address check this
            // header drives.
            outsider.Headers.Add("X-Test-Remote-Ip", "10.1.2.3");
            Assert.Equal(HttpStatusCode.Forbidden, (await client.SendAsync(outsider)).StatusCode);
        }
    }
}
