/*
 * Builds the sample body shown in the OpenAPI documentation for listing a group's certificates.
 * The sample is one certificate inside an OData value whose @odata.context URL is derived from the
 * application's base URL.
 */
using ManagementServer.Web.Common.Models.SoftwarePublisherCertificates;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using static System.FormattableString;

namespace ManagementServer.Web.ApiEndpoints.Groups.SoftwarePublisherCertificates.List.Examples
{
    public class ListSoftwarePublisherCertificatesResponseExample : OpenApiExampleProvider<ListSoftwarePublisherCertificatesResponseExample.ODataValueWithGroupSoftwarePublisherCertificatesContext>
    {
        public ListSoftwarePublisherCertificatesResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override ODataValueWithGroupSoftwarePublisherCertificatesContext GetExample()
        {
            // ApplicationBaseUrl comes from the base provider, so the sample context URL matches
            // the host serving the documentation.
            var responseExample = new ODataValueWithGroupSoftwarePublisherCertificatesContext(ApplicationBaseUrl)
            {
                Value = new List<GroupSoftwarePublisherCertificate>()
                {
                    new GroupSoftwarePublisherCertificate
                    {
                        GroupSoftwarePublisherCertificateId = 1,
                        GroupId = 1,
                        Name = "Certificate"
                    }
                }.AsQueryable(),
            };
            return responseExample;
        }

        public class ODataValueWithGroupSoftwarePublisherCertificatesContext : ODataValue<IQueryable<GroupSoftwarePublisherCertificate>>
        {
            public ODataValueWithGroupSoftwarePublisherCertificatesContext(string applicationBaseUrl)
            {
                // Invariant keeps formatting culture-independent. With a base URL of X the result
                // is "X/api/$metadata#GroupSoftwarePublisherCertificates".
                ODataContext = Invariant($"{applicationBaseUrl}/api/$metadata#GroupSoftwarePublisherCertificates");
            }

            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }
        }
    }
}
