/*
 * Gives an OpenAPI ODataId example that points at a BackupClientSetupInstallers entity under the
 * application's base URL, even though it lives alongside the storage server examples.
 */
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using ManagementServer.Web.SwaggerExamples;
using System;

namespace ManagementServer.Web.ApiEndpoints.Users.AmazonS3CompatibleStorageServers.Examples
{
    public class CreateReferenceToBackupClientSetupInstallerRequestExample : OpenApiExampleProvider<ODataId>
    {
        public CreateReferenceToBackupClientSetupInstallerRequestExample(IHttpContextAccessor httpContextAccessor,
                                                                         SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor,
                                                                                                                                                                 swaggerExampleQueryStringValuesProvider)
        {
        }

        public override ODataId GetExample()
        {
            // The installer key here is a GUID literal placed directly in the parentheses, unlike
            // the numeric keys used by the other examples.
            return new ODataId
            {
                Value = new Uri(ApplicationBaseUrl + "/api/BackupClientSetupInstallers(B5AD2E60-78CB-436D-B8BC-1BEF75E754FC)")
            };
        }
    }
}
