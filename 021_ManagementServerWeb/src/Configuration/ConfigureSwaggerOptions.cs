/*
 * Builds one Swagger document per API version known to the injected version-description provider.
 * Configure walks every version description and registers a document under its group name.
 * CreateInfoForApiVersion supplies that document's info: the version string plus a fixed title,
 * description, contact and terms of service. Deprecated versions also get a note added to their
 * description.
 */
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;
using System;

namespace ManagementServer.Web.Configuration
{
    public class ConfigureSwaggerOptions : IConfigureOptions<SwaggerGenOptions>
    {
        readonly IApiVersionDescriptionProvider provider;

        public ConfigureSwaggerOptions(IApiVersionDescriptionProvider provider)
        {
            this.provider = provider;
        }

        public void Configure(SwaggerGenOptions options)
        {
            foreach (ApiVersionDescription description in provider.ApiVersionDescriptions)
            {
                // The group name is the key the document is registered under, so each version
                // description maps to exactly one document.
                options.SwaggerDoc(description.GroupName, CreateInfoForApiVersion(description));
            }
        }

        static OpenApiInfo CreateInfoForApiVersion(ApiVersionDescription description)
        {
            OpenApiInfo info = new OpenApiInfo()
            {
                Title = "Management Server API",
                Version = description.ApiVersion.ToString(),
                Description = "The API documentation for CMon",
                Contact = new OpenApiContact() { Name = "Vendor Support", Url = new Uri("https://support.vendor.example") },
                TermsOfService = new Uri("https://www.vendor.example/terms")
            };

            if (description.IsDeprecated)
            {
                // The leading space separates the note from the base text, which has no closing
                // period, giving "...for CMon This API version has been deprecated."
                info.Description += " This API version has been deprecated.";
            }

            return info;
        }
    }
}
