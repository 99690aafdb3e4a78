// Stands in for the remote backup-server web application that 010's BackupServerClient talks to:
// OData service under /odata (Groups, Storages, Users, ApfComputerAccounts, the DeleteData action,
// IniFile) guarded by the x-api-key header, and the OAuth password-grant token endpoint api/oauth2/token.
// Data is kept in memory; --group names the groups it starts with, as a fresh server has one. Start:
//   dotnet run --project stubs/BackupServer -- --urls http://127.0.0.1:5082 --apikey KEY --storage /srv/backup/storage1 --group Everyone --backup-port 2000
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.OData;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData.Edm;
using Microsoft.OData.ModelBuilder;
using WebApplication.Models;

namespace BackupServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Settings: apikey (the key every OData request must carry), storage (the storage paths
        /// the server offers, separated by ';'), group (the groups it starts with, separated by ';'),
        /// backup-port (the port its ini file's [Configuration] Backup Port names, where backup clients connect).
        /// </summary>
        public static Microsoft.AspNetCore.Builder.WebApplication Build(string[] args)
        {
            var builder = Microsoft.AspNetCore.Builder.WebApplication.CreateBuilder(args);
            var apiKey = builder.Configuration["apikey"];
            var storagePaths = (builder.Configuration["storage"] ?? "/srv/backup/storage1").Split(';', StringSplitOptions.RemoveEmptyEntries);
            var store = new Store(storagePaths);
            foreach (var groupName in (builder.Configuration["group"] ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                store.Groups.Add(new Group { GroupId = store.NextId(), Name = groupName, Status = "ACTIVE", QuotaSetting = "OFF", NearQuotaPercent = 90, NearQuotaAction = "NO-ACTION",
                    AtQuotaAction = "NO-ACTION", OverQuotaPercent = 110, OverQuotaAction = "NO-ACTION" });
            }

            if (builder.Configuration["backup-port"] != null)
            {
                store.IniFile.Add(new IniFileEntry { Section = "Configuration", Key = "Backup Port", Values = { builder.Configuration["backup-port"] } });
            }

            builder.Services.AddSingleton(store);
            // Application parts named here so the controllers are found also when a test hosts the server.
            builder.Services.AddControllers()
                .AddApplicationPart(typeof(Program).Assembly)
                .AddApplicationPart(typeof(Microsoft.AspNetCore.OData.Routing.Controllers.MetadataController).Assembly)
                .AddOData(options => options.Select().Filter().Expand().OrderBy().Count().SetMaxTop(1000)
                    .AddRouteComponents("odata", GetEdmModel()));

            var app = builder.Build();

            app.Use(async (context, next) =>
            {
                if (context.Request.Path.StartsWithSegments("/odata") && (string.IsNullOrEmpty(apiKey) || context.Request.Headers["x-api-key"] != apiKey))
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }

                await next();
            });

            app.MapPost("/api/oauth2/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (form["grant_type"] != "password")
                {
                    return Results.Json(new { error = "unsupported_grant_type", error_description = "Only the password grant is supported." }, statusCode: 400);
                }

                User user;
                lock (store.Sync)
                {
                    user = store.Users.FirstOrDefault(x => string.Equals(x.UserName, form["username"], StringComparison.OrdinalIgnoreCase));
                }

                if (user == null || !user.Enabled || user.HashedPassword != Store.Hash(form["password"]))
                {
                    return Results.Json(new { error = "invalid_grant", error_description = "The user name or password is incorrect." }, statusCode: 400);
                }

                return Results.Json(new { access_token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()), token_type = "bearer", expires_in = 3600 });
            });

            app.MapControllers();
            return app;
        }

        private static IEdmModel GetEdmModel()
        {
            var builder = new ODataConventionModelBuilder { Namespace = "WebApplication.Models" };
            builder.EntitySet<Group>("Groups");
            builder.EntitySet<Storage>("Storages");
            builder.EntitySet<User>("Users");
            builder.EntitySet<ApfComputerAccount>("ApfComputerAccounts").EntityType.HasKey(x => x.ComputerAccId);
            builder.EntityType<User>().Action("DeleteData");
            builder.EntitySet<IniFileEntry>("IniFile");
            return builder.GetEdmModel();
        }
    }
}
