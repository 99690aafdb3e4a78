/*
 * Asks an application update server for the newest update of one product and returns it, or null
 * when there is none. GetLatestProductUpdate turns the release channels and product fields into
 * query parameters, asks for results sorted by descending ProductVersion and capped at one, and
 * blocks until the JSON list arrives. Flurl errors become ApiException: parse failures carry the
 * raw body, and HTTP failures go through CreateApiException, which copies error details from the
 * response body into the exception's Data.
 */
using Flurl.Http;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.ApplicationUpdateServerClient
{
    public class Client
    {
        private readonly Uri applicationUpdateServerUrl;
        /// <summary>
        /// Passed to the HTTP client factory of every FlurlClient this class creates.
        /// </summary>
        private readonly bool ignoreSslCertificateErrors;

        public Client(Uri applicationUpdateServerUrl, bool ignoreSslCertificateErrors)
        {
            this.applicationUpdateServerUrl = applicationUpdateServerUrl;
            this.ignoreSslCertificateErrors = ignoreSslCertificateErrors;
        }

        /// <summary>
        /// SingleOrDefault returns null when the list is empty and throws InvalidOperationException
        /// if the server sends more than one item despite the $top limit.
        /// </summary>
        public ProductUpdate GetLatestProductUpdate(string[] releaseChannels, Product product)
        {
            // Each property name of this anonymous object becomes a query parameter name, so
            // renaming a property changes the query sent to the server.
            var request = new
            {
                releaseChannels,
                product.Type,
                product.CompanyName,
                product.Name,
                product.Version
            };

            IList<ProductUpdate> productUpdates;
            // A new client is made and disposed on each call, so the factory is set up again every
            // time.
            using (var flurlClient = new FlurlClient())
            {
                flurlClient
                .Configure(settings =>
                {
                    settings.HttpClientFactory = new DynamicallyTrustedCertificateClientFactory(ignoreSslCertificateErrors);
                });

                var getProductUpdatesRequest = flurlClient
                    .Request(applicationUpdateServerUrl)
                    .SetQueryParams(request)
                    .SetQueryParam("$orderby", "ProductVersion desc")
                    .SetQueryParam("$top", "1")
                    .GetJsonAsync<IList<ProductUpdate>>();

                // GetAwaiter().GetResult() blocks the caller and rethrows the original Flurl
                // exception instead of wrapping it in an AggregateException.
                try
                {
                    productUpdates = getProductUpdatesRequest.GetAwaiter().GetResult();
                }
                catch (FlurlParsingException e)
                {
                    var apiException = new ApiException("Unexpected response received when checking for updates.", e);
                    apiException.Data.Add(string.Empty, e.GetResponseStringAsync().Result);
                    throw apiException;
                }
                catch (FlurlHttpException e)
                {
                    // The response can be null when no reply was received; CreateApiException then
                    // returns the exception without details.
                    throw CreateApiException("Failed to check for updates.", e.Call.Response, e);
                }

                if (getProductUpdatesRequest.Exception != null)
                {
                    throw new Exception("Failed to get product updates.", getProductUpdatesRequest.Exception);
                }

                if (getProductUpdatesRequest.IsCanceled)
                {
                    throw new Exception("The request to get product updates was canceled.");
                }

                if (getProductUpdatesRequest.IsFaulted)
                {
                    throw new Exception("The request to get product updates failed.");
                }

                if (!getProductUpdatesRequest.IsCompleted)
                {
                    throw new Exception("The request to get product updates did not complete.");
                }

                if (getProductUpdatesRequest.Status != System.Threading.Tasks.TaskStatus.RanToCompletion)
                {
                    throw new Exception("The request to get product updates did not run to completion.");
                }
            }

            return productUpdates.SingleOrDefault();
        }

        /// <summary>
        /// The error body can take one of two shapes. If it has a ModelState map, each entry's
        /// messages are joined and stored under keys 0, 1, 2 and so on. Any other JSON body is
        /// copied as string key-value pairs.
        /// </summary>
        private static ApiException CreateApiException(string message, IFlurlResponse response, FlurlHttpException innerException)
        {
            // Only the shape of this template is used, to tell DeserializeAnonymousType which
            // fields to read.
            var anonymousTypeObject = new
                                      {
                                          exceptionType = string.Empty,
                                          ModelState = new Dictionary<string, string[]>()
                                      };
            var apiException = new ApiException(message, innerException);
            if (response != null)
            {
                string responseBodyContent = response.ResponseMessage.Content.ReadAsStringAsync().Result;
                try
                {
                    var apiExceptionResponseBody = JsonConvert.DeserializeAnonymousType(responseBodyContent, anonymousTypeObject);
                    if (apiExceptionResponseBody?.ModelState != null)
                    {
                        // For example, ModelState {"Version": ["Required", "Too long"]} produces
                        // Data[0] = "Required. Too long".
                        var validationErrors = apiExceptionResponseBody.ModelState.Select(kvp => string.Join(". ", kvp.Value)).ToList();
                        for (var counter = 0; counter < validationErrors.Count; counter++)
                        {
                            apiException.Data.Add(counter, validationErrors[counter]);
                        }
                    }
                    else if (apiExceptionResponseBody != null)
                    {
                        // Parses the body a second time as a flat map of strings, with each key
                        // copied into Data as it stands.
                        foreach (var details in JsonConvert.DeserializeObject<Dictionary<string, string>>(responseBodyContent))
                        {
                            apiException.Data.Add(details.Key, details.Value);
                        }
                    }
                }
                catch (JsonException)
                {
                    // A body that is not JSON (an error page) adds no details, as an empty one
                    // does; the inner exception keeps the status code.
                }
            }

            return apiException;
        }
    }
}
