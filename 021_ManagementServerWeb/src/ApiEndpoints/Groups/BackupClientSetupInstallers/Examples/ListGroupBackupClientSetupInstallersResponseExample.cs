/*
 * Builds the sample 200 response shown in the API documentation for listing a group's backup
 * client setup installers. GetExample wraps a one-item queryable list in
 * ODataValueWithBackupClientSetupInstallerContext. That type adds an @odata.context entry built
 * from the inherited ApplicationBaseUrl, so the sample matches the shape of a real OData
 * collection response.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using ManagementServer.Web.Swagger;
using Newtonsoft.Json;
using Microsoft.AspNet.OData;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;

namespace ManagementServer.Web.ApiEndpoints.Groups.BackupClientSetupInstallers.Examples
{
    public class ListGroupBackupClientSetupInstallersResponseExample : OpenApiExampleProvider<ListGroupBackupClientSetupInstallersResponseExample.ODataValueWithBackupClientSetupInstallerContext>
    {
        public ListGroupBackupClientSetupInstallersResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider )
                    : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// Builds a new object on every call, so the context URL always reflects the current
        /// ApplicationBaseUrl.
        /// </summary>
        public override ODataValueWithBackupClientSetupInstallerContext GetExample()
        {
            return new ODataValueWithBackupClientSetupInstallerContext(ApplicationBaseUrl)
                                    {
                                        Value = new List<BackupClientSetupInstaller>()
                                                  {
                                                      new()
                                                          {
                                                              // This GUID and name are the same fixed values used
                                                              // in the group creation example, so both documented
                                                              // samples show the same installer.
                                                              BackupClientSetupInstallerId = new Guid("b5ad2e60-78cb-436d-b8bc-1bef75e754fc"),
                                                              Name = "Setup-NB-BE-20.0.1624.exe"
                                                          }
                                                  }.AsQueryable()
                                    };
        }

        /// <summary>
        /// Extends the OData value wrapper with the collection's metadata context.
        /// </summary>
        public class ODataValueWithBackupClientSetupInstallerContext : ODataValue<IQueryable<BackupClientSetupInstaller>>
        {
            public ODataValueWithBackupClientSetupInstallerContext(string applicationBaseUrl)
            {
                // The base URL is followed by /api/$metadata#BackupClientSetupInstallers, which
                // names the entity set the listed items belong to.
                ODataContext = $"{applicationBaseUrl}/api/$metadata#BackupClientSetupInstallers";
            }

            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }        
        }
    }
}
