/*
 * Sets up Swagger documentation and an interactive UI on the given HttpConfiguration, covering Web
 * API and OData endpoints. Register builds a single v1 document and serves the UI under docs/. It
 * adds the XML comment files that GetXmlCommentsFilePaths lists from the XMLCommentFileNames
 * setting, and yields nothing when that setting is absent.
 */
using System.IO;
using System.Web.Http;
using ManagementServer.Web;
using ManagementServer.Web.Configuration;
using Swashbuckle.Application;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http.Description;
using System.Reflection;
using Swashbuckle.OData;

namespace ManagementServer.Web
{
    public class SwaggerConfig
    {
        public static void Register(HttpConfiguration configuration)
        {
            var thisAssembly = typeof(SwaggerConfig).Assembly;

            //Http Web API services descriptions and testing UI support using Swagger 
            configuration
                .EnableSwagger(containerDescription =>
                {
                    containerDescription.SingleApiVersion("v1", "Management Server");
                    containerDescription.PrettyPrint();

                    foreach (var xmlCommentsFilePath in GetXmlCommentsFilePaths())
                    {
                        containerDescription.IncludeXmlComments(xmlCommentsFilePath);
                    }

                    // Full type names keep schema ids distinct when classes in different
                    // namespaces share a name.
                    containerDescription.UseFullTypeNameInSchemaIds();
                    // When several actions map to the same path and method, only the first
                    // description is documented instead of raising a conflict error.
                    containerDescription.ResolveConflictingActions(apiDescriptions => apiDescriptions.First());

                    containerDescription.CustomProvider(defaultProvider => new ODataSwaggerProvider(defaultProvider, containerDescription, configuration)
                        .Configure(odataConfig =>
                            {
                            }));
                })
            .EnableSwaggerUi("docs/{*assetPath}", c =>
                {
                    c.DocumentTitle("Management Server");
                    // The stylesheet is read from an embedded resource in this assembly, found by
                    // its manifest name.
                    c.InjectStylesheet(thisAssembly, "ManagementServer.Web.Areas.Docs.Content.Styles.Swagger.css");
                    c.DisableValidator();
                });
        }

        private static IEnumerable<string> GetXmlCommentsFilePaths()
        {
            if (!WebConfiguration.Contains("XMLCommentFileNames"))
            {
                yield break;
            }
            var xmlCommentFileNames = WebConfiguration.Get("XMLCommentFileNames");
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            var binFilePath = Path.Combine(basePath, "bin");

            // A value of "a.xml,b.xml" yields bin\a.xml and bin\b.xml; entries are not trimmed, so
            // spaces after commas stay in the names.
            foreach (var xmlCommentFileName in xmlCommentFileNames.Split(','))
            {
                yield return Path.Combine(binFilePath, xmlCommentFileName);
            }
        }
    }
}
