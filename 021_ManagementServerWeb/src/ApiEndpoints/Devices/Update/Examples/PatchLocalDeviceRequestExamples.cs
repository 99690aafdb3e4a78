/*
 * Supplies one named example body, a local storage device, for the PATCH local device request in
 * the generated API docs. The patch endpoint links it through its request example attribute, and
 * it sets every field, including ones the endpoint may refuse as read-only.
 */
using System.Collections.Generic;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;

namespace ManagementServer.Web.ApiEndpoints.Devices.Update.Examples
{
    internal class PatchLocalDeviceRequestExamples : OpenApiExamplesProvider<PatchLocalDeviceRequestExample>
    {
        /// <inheritdoc />
        public override IEnumerable<IOpenApiExample<PatchLocalDeviceRequestExample>> GetExamples()
        {
            yield return new OpenApiExample<PatchLocalDeviceRequestExample>(
                "Local storage device",
                new PatchLocalDeviceRequestExample
                {
                    Name = "My local device",
                    Path = "C:\\",
                    Domain = "domain",
                    UserName = "user_name",
                    Password = "my password",
                    EncryptionKey = "encryption key",
                });

        }
    }
}
