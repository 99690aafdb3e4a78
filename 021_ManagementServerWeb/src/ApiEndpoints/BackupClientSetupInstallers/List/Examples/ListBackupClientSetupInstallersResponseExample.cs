/*
 * Supplies the sample 200 response shown in the API documentation for the installer list endpoint.
 * GetExample builds a fixed list of two installers and wraps it in a nested ODataValue subclass,
 * which adds an @odata.context property built from the application base URL that the base provider
 * exposes.
 */
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.BackupClientSetupInstallers.List.Examples
{
    public class ListBackupClientSetupInstallersResponseExample : OpenApiExampleProvider<ListBackupClientSetupInstallersResponseExample.ODataValueWithBackupClientSetupInstallersContext>
    {
        public ListBackupClientSetupInstallersResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override ODataValueWithBackupClientSetupInstallersContext GetExample()
        {
            // The two entries are fixed values. AsQueryable only adapts the list to the IQueryable
            // type parameter of ODataValue, and nothing is queried.
            return new ODataValueWithBackupClientSetupInstallersContext(ApplicationBaseUrl)
            {
                Value = new List<BackupClientSetupInstaller>()
                {
                    new BackupClientSetupInstaller
                    {
                        BackupClientSetupInstallerId = new Guid("945209a6-581f-41ac-9f36-6e5c12a91707"),
                        Name = "Setup-NB-BE-20.0.1624.exe"
                    },

                    new BackupClientSetupInstaller
                    {
                        BackupClientSetupInstallerId = new Guid("45b1fbd8-3853-4af8-b1f1-6d94cdd2e863"),
                        Name = "Setup-NB-BE-20.0.1628.exe"
                    }
                }.AsQueryable()
            };
        }

        public class ODataValueWithBackupClientSetupInstallersContext : ODataValue<IQueryable<BackupClientSetupInstaller>>
        {
            public ODataValueWithBackupClientSetupInstallersContext(string applicationBaseUrl)
            {
                // nameof yields the last segment, BackupClientSetupInstallers, so a base URL B
                // becomes B/api/$metadata#BackupClientSetupInstallers.
                ODataContext = applicationBaseUrl + $"/api/$metadata#{nameof(BackupClientSetupInstallers)}";
            }

            /// <summary>
            /// Serialized under the OData key name rather than under the property name.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("@odata.context")]
            public string ODataContext { get; internal set; }
        }
    }
}
