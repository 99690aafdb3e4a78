/*
 * Supplies the named request examples for the create-device operation. Each one is typed as
 * IDevice, so a single operation can document several device kinds.
 */
using System.Collections.Generic;
using ManagementServer.Web.Common.Models.Agents.Devices;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples
{
    public class CreateDeviceRequestExamples : MultipleExamplesProvider<IDevice>
    {
        public CreateDeviceRequestExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        { }

        /// <summary>
        /// Yields four examples in this fixed order. Each string is the title shown next to its
        /// body.
        /// </summary>
        public override IEnumerable<IOpenApiExample<IDevice>> GetExamples()
        {
            yield return new OpenApiExample<IDevice>("Amazon S3 compatible device", new CreateAmazonS3CompatibleDeviceRequestExample());
            yield return new OpenApiExample<IDevice>("Amazon S3 compatible device from cloud storage account", new CreateAmazonS3CompatibleDeviceFromCloudStorageAccountRequestExample());
            yield return new OpenApiExample<IDevice>("Amazon S3 compatible device with quota", new CreateAmazonS3CompatibleDeviceWithQuotaRequestExample());
            yield return new OpenApiExample<IDevice>("Local storage device", new CreateLocalDeviceRequestExample());
        }
    }
}
