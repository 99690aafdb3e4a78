/*
 * Supplies the named response examples for the create-device operation, typed as Device. Each one
 * is built with the current base URL and one shared date.
 */
using System.Collections.Generic;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples
{
    public class CreateDeviceResponseExamples : MultipleExamplesProvider<Device>
    {
        public CreateDeviceResponseExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        { }

        public override IEnumerable<IOpenApiExample<Device>> GetExamples()
        {
            // The date is read once and used for both Created and LastUpdated in all four
            // examples, so the samples agree with each other.
            var date = SwaggerExampleQueryStringValuesProvider.DateTime;
            yield return new OpenApiExample<Device>("Amazon S3 compatible device", new CreateAmazonS3CompatibleDeviceResponseExample(ApplicationBaseUrl, date, date));
            yield return new OpenApiExample<Device>("Amazon S3 compatible device from cloud storage account", new CreateAmazonS3CompatibleDeviceFromCloudStorageAccountResponseExample(ApplicationBaseUrl, date, date));
            yield return new OpenApiExample<Device>("Amazon S3 compatible device with quota", new CreateAmazonS3CompatibleDeviceWithQuotaResponseExample(ApplicationBaseUrl, date, date));
            yield return new OpenApiExample<Device>("Local storage device", new CreateLocalDeviceResponseExample(ApplicationBaseUrl, date, date));
        }
    }
}
