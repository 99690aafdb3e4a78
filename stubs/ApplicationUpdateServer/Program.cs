// Stands in for the remote application update server that ManagementServer.ApplicationUpdateServerClient.Client
// queries: GET <url>?releaseChannels=..&Type=..&CompanyName=..&Name=..&Version=..&$orderby=ProductVersion desc&$top=1
// answers with the newer product updates, taken from the JSON file given with --updates <file>.
// Start: dotnet run --project stubs/ApplicationUpdateServer -- --urls http://127.0.0.1:5081 --updates updates.json
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace ApplicationUpdateServer
{
    public class ProductUpdate
    {
        public string ProductType { get; set; }
        public string ReleaseChannel { get; set; }
        public string ProductCompanyName { get; set; }
        public string ProductName { get; set; }
        public Version ProductVersion { get; set; }
        public DateTime ProductReleasedDate { get; set; }
        public string ProductDownloadUrl { get; set; }
        public string ProductInformationUrl { get; set; }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Builds the server; the update data is read from the file named by the "updates" setting.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var app = builder.Build();
            var updates = JsonSerializer.Deserialize<List<ProductUpdate>>(File.ReadAllText(app.Configuration["updates"]));

            app.MapGet("/{**path}", (HttpRequest request) =>
            {
                var query = request.Query;
                var errors = new Dictionary<string, string[]>();
                foreach (var required in new[] { "CompanyName", "Name", "Version" })
                {
                    if (string.IsNullOrEmpty(query[required]))
                    {
                        errors.Add(required, new[] { "The " + required + " field is required." });
                    }
                }

                if (!Version.TryParse(query["Version"], out var version) && errors.Count == 0)
                {
                    errors.Add("Version", new[] { "The value '" + query["Version"] + "' is not a valid version." });
                }

                if (errors.Count > 0)
                {
                    return Results.BadRequest(new { Message = "The request is invalid.", ModelState = errors });
                }

                var channels = query["releaseChannels"].ToArray();
                IEnumerable<ProductUpdate> found = updates
                    .Where(x => string.IsNullOrEmpty(query["Type"]) || string.IsNullOrEmpty(x.ProductType) || x.ProductType == query["Type"])
                    .Where(x => x.ProductCompanyName == query["CompanyName"] && x.ProductName == query["Name"])
                    .Where(x => channels.Length == 0 || channels.Contains(x.ReleaseChannel))
                    .Where(x => x.ProductVersion > version);

                // Only the exact value "ProductVersion desc" sorts newest first. Any other
                // $orderby falls back to ascending version, whereas an OData service sorts by the
                // property and direction that $orderby names.
                found = query["$orderby"] == "ProductVersion desc"
                    ? found.OrderByDescending(x => x.ProductVersion)
                    : found.OrderBy(x => x.ProductVersion);

                if (int.TryParse(query["$top"], out var top))
                {
                    found = found.Take(top);
                }

                return Results.Json(found.ToList());
            });

            return app;
        }
    }
}
