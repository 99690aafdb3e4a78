/*
 * Receives signed webhook notifications and applies license updates to the matching cloud storage
 * accounts. GET answers a verification request by echoing its echo query value. POST checks, in
 * order, that the receiver is enabled, that the request uses HTTPS unless configuration allows
 * HTTP, that a stored secret of 32 to 128 characters exists, that a single ms-signature header
 * holds a hex HMAC-SHA256 of the raw body, and that the body is non-empty JSON. Only
 * LicenseUpdated notifications change state: each listed license key is looked up and its account
 * is updated, and failures are logged rather than returned.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Utilities;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Filters;
using ManagementServer.Web.WebHook;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using NSwag.Annotations;

namespace ManagementServer.Web.Controllers.Api
{
    [ApiController]
    [AllowAnonymous]
    [Route("api/[controller]")]
    [ServiceFilter(typeof(ClientIpCheckActionFilter))]
    public class WebHooksController : ControllerBase
    {
        /// <summary>
        /// Configuration key read only for plain-HTTP POSTs; only a value that bool.TryParse reads
        /// as true lets such requests through.
        /// </summary>
        internal const string DisableHttpsCheckKey = "WebHookDisableHttpsCheck";
        private const string EchoParameter = "echo";
        private const string IPFilterName = "WebHooks";
        private const string LicenseUpdated = "LicenseUpdated";
        /// <summary>
        /// Inclusive bounds on the stored secret's character count; a secret of 31 or 129
        /// characters makes every POST fail with 500.
        /// </summary>
        private const int SecretMinLength = 32;
        private const int SecretMaxLength = 128;
        /// <summary>
        /// The header must carry exactly one value of the form sha256=&lt;hex&gt;, the HMAC-SHA256
        /// of the raw body keyed with the UTF-8 bytes of the secret.
        /// </summary>
        private const string SignatureHeaderName = "ms-signature";
        private const string SignatureHeaderKey = "sha256";
        private const string SignatureHeaderValueTemplate = "sha256={0}";

        private readonly IConfiguration configuration;
        private readonly ILogger logger;
        private readonly ApplicationSettingsRepository applicationSettingsRepository;
        private readonly CloudStorageAccountRepository cloudStorageAccountRepository;
        private readonly ICloudStorageAccountService cloudStorageAccountService;

        public WebHooksController(IConfiguration configuration, ILogger<WebHooksController> logger, ApplicationSettingsRepository applicationSettingsRepository, CloudStorageAccountRepository cloudStorageAccountRepository, ICloudStorageAccountService cloudStorageAccountService)
        {
            this.configuration = configuration;
            this.logger = logger;
            this.applicationSettingsRepository = applicationSettingsRepository;
            this.cloudStorageAccountRepository = cloudStorageAccountRepository;
            this.cloudStorageAccountService = cloudStorageAccountService;
        }

        /// <summary>
        /// Validates a webhook receiver endpoint.
        /// </summary>
        /// <response code="200">Success, the 'echo' query parameter contains the value that was provided by the 'echo' query parameter of the request. The body of the response will also contain this value.</response>
        /// <response code="400">Bad Request, missing the 'echo' query parameter.</response>
        /// <response code="503">Web Hook receiver is disabled.</response>
        [HttpGet]
        [Route("incoming/webhook")]
        [OpenApiOperation("GetWebHook")]
        [ProducesStatus200OKResponse]
        public IActionResult Get([FromQuery] string echo = null)
        {
            // Checked before the echo, so a disabled receiver answers 503 even to a well-formed
            // verification request.
            var isReceiverEnabled = this.applicationSettingsRepository.GetEnableWebHookReceiver();
            if (!isReceiverEnabled)
            {
                throw new StatusCodeException((int)HttpStatusCode.ServiceUnavailable);
            }

            if (string.IsNullOrEmpty(echo))
            {
                return BadRequest(new ProblemDetails
                {
                    Title = $"The WebHook verification request must contain a '{EchoParameter}' query parameter which will get echoed back in a successful response."
                });
            }

            return Ok(echo);
        }

        /// <summary>
        /// Processes incoming webhook notifications.
        /// </summary>
        /// <response code="200">Success.</response>
        /// <response code="400">Bad Request.</response>
        /// <response code="415">Unsupported Media Type, the request must have 'Content-Type' header field set to 'application/json'.</response>
        /// <response code="503">Web Hook receiver is disabled.</response>
        [HttpPost]
        [Route("incoming/webhook")]
        [OpenApiOperation("ProcessWebHookNotifications")]
        [ProducesStatus200OKResponse]
        public async Task<IActionResult> Post()
        {
            // The body is read twice (signature, then JSON): it is buffered so the second read can
            // rewind it.
            Microsoft.AspNetCore.Http.HttpRequestRewindExtensions.EnableBuffering(Request);

            // Same gate as GET: a disabled receiver answers 503 before any signature or body work
            // is done.
            var isReceiverEnabled = this.applicationSettingsRepository.GetEnableWebHookReceiver();
            if (!isReceiverEnabled)
            {
                throw new StatusCodeException((int)HttpStatusCode.ServiceUnavailable);
            }

            // Plain HTTP is refused with 400 unless the DisableHttpsCheckKey setting parses as
            // true; a missing or unparsable value counts as false.
            if (!Request.IsHttps)
            {
                var configValue = configuration[DisableHttpsCheckKey];
                if (!bool.TryParse(configValue, out var allowHttp))
                {
                    allowHttp = false;
                }

                if (!allowHttp && !Request.IsHttps)
                {
                    return BadRequest(new ProblemDetails
                    {
                        Title = "This action requires HTTPS."
                    });
                }
            }

            // A missing or out-of-range secret is a server-side setting problem, so it is logged
            // and reported as 500 rather than 400.
            var secretKey = this.applicationSettingsRepository.GetWebHookReceiverSecretKey();
            if (secretKey == null || secretKey.Length < SecretMinLength || secretKey.Length > SecretMaxLength)
            {
                var errorMessage = $"Could not find a valid secret key for the WebHook. The setting must be set to a value between {SecretMinLength} and {SecretMaxLength} characters long.";
                logger.LogError(errorMessage);
                return StatusCode(500, new ProblemDetails
                {
                    Title = errorMessage
                });
            }

            // Zero values or several values are rejected; when the header is absent, TryGetValue
            // leaves an empty StringValues, so the message reports 0.
            if (!Request.Headers.TryGetValue(SignatureHeaderName, out var value) || value.Count() != 1)
            {
                var actual = value.Count();
                var errorMessage = $"Expecting exactly one '{SignatureHeaderName}' header field in the WebHook request but found {actual}." +
                    $" Please ensure that the request contains exactly one '{SignatureHeaderName}' header field.";
                logger.LogError(errorMessage);
                return BadRequest(new ProblemDetails
                {
                    Title = errorMessage
                });
            }

            var receivedHeaderValue = value.Single();
            // A value such as 'sha256=9f...' must yield exactly two parts whose first equals
            // sha256 ignoring case, so 'SHA256=...' is accepted and 'md5=...' is not.
            var msSignatureParts = receivedHeaderValue.SplitAndTrim('=');
            if (msSignatureParts.Length != 2 || !string.Equals(msSignatureParts[0], SignatureHeaderKey, StringComparison.OrdinalIgnoreCase))
            {
                const string errorMessage = "Invalid '" + SignatureHeaderName + "' header value. Expecting a value of 'sha256=<value>'.";
                logger.LogError(errorMessage);
                return BadRequest(new ProblemDetails
                {
                    Title = errorMessage
                });
            }

            var expectedHashString = msSignatureParts[1];
            byte[] expectedHash;
            try
            {
                // Any failure while decoding the hex text, whatever its exception type, becomes a
                // 400 instead of escaping the action.
                expectedHash = expectedHashString.FromHex();
            }
            catch (Exception)
            {
                const string errorMessage = "The '" + SignatureHeaderName + "' header value is invalid. It must be a valid hex-encoded string.";
                logger.LogError(errorMessage);
                return BadRequest(new ProblemDetails
                {
                    Title = errorMessage
                });
            }

            // The key is the secret's UTF-8 bytes and the hash covers the body bytes exactly as
            // received, so any change to whitespace or encoding in transit breaks the match.
            var secretBytes = Encoding.UTF8.GetBytes(secretKey);
            byte[] hash;
            using (var hasher = new HMACSHA256(secretBytes))
            {
                byte[] data = null;
                using (var dataStream = new MemoryStream())
                {
                    // Copying the whole body here leaves the buffered stream at its end; the later
                    // JSON read seeks back to zero before reading.
                    await Request.Body.CopyToAsync(dataStream);
                    data = dataStream.ToArray();
                }

                hash = hasher.ComputeHash(data);
            }

            // The signature is checked before the content type and the JSON, so an unsigned
            // request never reaches deserialization.
            if (!SecretEqual(expectedHash, hash))
            {
                const string errorMessage = "The WebHook signature provided by the '" + SignatureHeaderName + "' header field does not match the value" + 
                    " expected by the receiver. WebHook request is invalid.";
                logger.LogError(errorMessage);
                return BadRequest(new ProblemDetails
                {
                    Title = errorMessage
                });
            }

            // A correctly signed body that is not JSON gets 415 through Problem, which builds a
            // ProblemDetails with that status.
            if (!Request.IsJson())
            {
                const string errorMessage = "The WebHook request must contain an entity body formatted as JSON.";
                logger.LogError(errorMessage);
                return Problem(statusCode: 415, title: errorMessage);
            }

            string body;
            using (var reader = new StreamReader(Request.Body))
            {
                // Without this seek the reader would start at the end left by the hashing copy and
                // return an empty string.
                reader.BaseStream.Seek(0, SeekOrigin.Begin);
                body = await reader.ReadToEndAsync();
            }

            // An empty body can still carry a valid signature, because the HMAC of zero bytes is
            // well defined, so it is rejected here explicitly.
            if (string.IsNullOrEmpty(body))
            {
                const string errorMessage = "The WebHook request entity body cannot be empty.";
                logger.LogError(errorMessage);
                return BadRequest(new ProblemDetails
                {
                    Title = errorMessage
                });
            }

            WebHookNotifications notifications = null;
            var settings = new JsonSerializerSettings();

            try
            {
                // Only JsonException is caught, so malformed JSON becomes a 400 carrying the
                // parser's message while other failures propagate.
                notifications = JsonConvert.DeserializeObject<WebHookNotifications>(body, settings);
            }
            catch (JsonException ex)
            {
                var errorMessage = "The WebHook request contained invalid JSON: '" + ex.Message + "'.";
                logger.LogError(errorMessage);
                return BadRequest(new ProblemDetails
                {
                    Title = errorMessage
                });
            }

            // A batch that lists no LicenseUpdated action is acknowledged with 200 and changes
            // nothing.
            if (!notifications.Actions.Contains(LicenseUpdated))
            {
                return Ok();
            }

            // Every LicenseUpdated notification in the batch is processed in turn, and the Action
            // match is an ordinal, case-sensitive comparison.
            var notification = notifications.Notifications.Where(x => x.Action == LicenseUpdated);
            foreach (var licensesUpdatedNotification in notification)
            {
                var licenses = licensesUpdatedNotification.Licenses;

                if (licenses != null)
                {
                    foreach (var license in licenses)
                    {
                        // A license key with no matching account is skipped silently; only matched
                        // accounts are updated.
                        var storageResult = cloudStorageAccountRepository.GetCloudStorageAccountByBackupClientLicenseKey(license.LicenseKey);

                        if (storageResult != null)
                        {
                            // Failures are logged per license and never stop the loop or change
                            // the response: a missing user is logged as a warning, anything else
                            // as an error, and the caller still gets 200.
                            try
                            {
                                cloudStorageAccountService.UpdateCloudStorageAccount(storageResult, license);
                            }
                            catch (ManagementServer.Service.BLL.UserNotFoundException ex)
                            {
                                logger.LogWarning(ex.ToString());
                            }
                            catch (Exception e)
                            {
                                logger.LogError(e.ToString());
                            }
                        }
                    }
                }
            }

            return Ok();
        }

        /// <summary>
        /// Compares two byte arrays in time that depends only on their length, visiting every byte
        /// instead of returning at the first difference. The same reference, including both null,
        /// counts as equal; one null or differing lengths return false at once.
        /// </summary>
        private static bool SecretEqual(byte[] inputA, byte[] inputB)
        {
            if (inputA == inputB)
            {
                return true;
            }

            if (inputA == null || inputB == null || inputA.Length != inputB.Length)
            {
                return false;
            }

            bool areEqual = true;
            for (int i = 0; i < inputA.Length; i++)
            {
                // &= keeps going after a mismatch, so {1,2,3} against {9,2,3} still checks all
                // three bytes before returning false.
                areEqual &= (inputA[i] == inputB[i]);
            }

            return areEqual;
        }
    }
}
