/*
 * Builds the 200 example for the system device details endpoint, which references this provider in
 * its attributes. It fills a SystemDeviceDetailsExampleResponse with sample values, using
 * Humanizer's ByteSize to turn gigabyte figures into byte counts.
 */
using Humanizer.Bytes;
using ManagementServer.Web.Common.Models.Agents.Devices.FileSystem;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples
{
    public class GetSystemDeviceDetailsExamplResponse : OpenApiExampleProvider<SystemDeviceDetailsExampleResponse>
    {
        public GetSystemDeviceDetailsExamplResponse(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override SystemDeviceDetailsExampleResponse GetExample()
        {
            // ByteSize counts 1,073,741,824 bytes per gigabyte, and the long cast truncates the
            // result. For example, 952.72 GB gives 1,022,975,310,561.28, which is stored as
            // 1,022,975,310,561 bytes.
            return new SystemDeviceDetailsExampleResponse(ApplicationBaseUrl)
            {
                AgentId = 1,
                AgentDeviceId = 1,
                Name = @"C:\",
                FileSystem = "NTFS",
                Size = (long)ByteSize.FromGigabytes(952.72).Bytes,
                FreeSpace = (long)ByteSize.FromGigabytes(272.20).Bytes,
                Status = "New device added by user1",
                StatusType = "Success",
            };
        }
    }
}
