/*
 * Provides the sample 201 response for creating a group software publisher certificate. The sample
 * type extends the certificate model with an @odata.context URL built from the application base
 * URL, and the provider fills it with fixed ids and a name.
 */
using ManagementServer.Web.Common.Models.SoftwarePublisherCertificates;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Groups.SoftwarePublisherCertificates.Create.Examples
{
    public class CreateSoftwarePublisherCertificateResponseExample : OpenApiExampleProvider<GroupSoftwarePublisherCertificateResponseExample>
    {
        public CreateSoftwarePublisherCertificateResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider) { }

        public override GroupSoftwarePublisherCertificateResponseExample GetExample()
        {
            return new GroupSoftwarePublisherCertificateResponseExample(ApplicationBaseUrl)
            {
                GroupSoftwarePublisherCertificateId = 1,
                GroupId = 1,
                Name = "Certificate"
            };
        }
    }

    /// <summary>
    /// Exists only to add the OData context property to the certificate model in documentation
    /// examples.
    /// </summary>
    public class GroupSoftwarePublisherCertificateResponseExample : GroupSoftwarePublisherCertificate
    {
        public GroupSoftwarePublisherCertificateResponseExample(string applicationBaseUrl)
        {
            // The /$entity suffix marks a single-entity context in the
            // GroupSoftwarePublisherCertificates set.
            this.ODataContext = applicationBaseUrl + "/api/$metadata#GroupSoftwarePublisherCertificates/$entity";
        }

        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
