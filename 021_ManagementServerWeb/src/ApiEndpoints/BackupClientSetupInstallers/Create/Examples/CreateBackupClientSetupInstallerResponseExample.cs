/*
 * Supplies the OpenAPI sample body for the 201 response of the create installer endpoint. The base
 * provider works out ApplicationBaseUrl, and GetExample passes it to the example model, which
 * builds the OData context URL from it.
 */
using System;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.BackupClientSetupInstallers.Create.Examples
{
    /// <summary>
    /// Sample response for the <see cref="BackupClientSetupInstaller"/>.
    /// </summary>
    public class CreateBackupClientSetupInstallerResponseExample : OpenApiExampleProvider<BackupClientSetupInstallerResponseExample>
    {
        /// <summary>
        /// Creates an instance of the example. URL is inferenced from <see cref="IHttpContextAccessor"/>.
        /// </summary>
        public CreateBackupClientSetupInstallerResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            :
                base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <inheritdoc />
        public override BackupClientSetupInstallerResponseExample GetExample()
        {
            return new(ApplicationBaseUrl)
            {
                BackupClientSetupInstallerId = new Guid("38befc60-59cf-4961-bc2c-78a7f1eb4412"),
                Name = "Setup-NB-BE-20.0.1624.exe"
            };
        }
    }
}
