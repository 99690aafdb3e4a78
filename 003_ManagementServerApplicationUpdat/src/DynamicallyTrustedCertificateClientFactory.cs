using System.Net.Http;
using Flurl.Http.Configuration;

namespace ManagementServer.ApplicationUpdateServerClient
{
    /// <summary>
    /// Flurl client factory whose handler trusts any server certificate when SSL certificate
    /// errors are to be ignored, and validates certificates as usual otherwise.
    /// </summary>
    public class DynamicallyTrustedCertificateClientFactory : DefaultHttpClientFactory
    {
        private readonly bool ignoreSslCertificateErrors;

        public DynamicallyTrustedCertificateClientFactory(bool ignoreSslCertificateErrors)
        {
            this.ignoreSslCertificateErrors = ignoreSslCertificateErrors;
        }

        public override HttpMessageHandler CreateMessageHandler()
        {
            var handler = (HttpClientHandler)base.CreateMessageHandler();

            if (ignoreSslCertificateErrors)
            {
                handler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true;
            }

            return handler;
        }
    }
}
