using System;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Text;
using AutoMapper;
using FluentValidation.AspNetCore;
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Database.Model;
using ManagementServer.EFProviders.Security;
using ManagementServer.Web.Common.Authorization;
using ManagementServer.Web.Common.Extensions;
using ManagementServer.Web.Configuration;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Filters;
using ManagementServer.Web.Hubs;
using ManagementServer.Web.Infrastructure.CloudStorageAccounts;
using ManagementServer.Web.ModelBinders;
using ManagementServer.Web.OData.Processors;
using ManagementServer.Web.OData.ResourcePropertyHandlers;
using ManagementServer.Web.RewriteRules;
using ManagementServer.Web.Security;
using ManagementServer.Web.Serializers;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData.Builder;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Formatter.Serialization;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.AspNetCore.Rewrite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using Microsoft.OData;
using Microsoft.OData.Edm;
using static ManagementServer.Web.Modules.RedirectHttpsToHttpMiddleware;

namespace ManagementServer.Web
{
    /// <summary>
    /// Wires the web server: the database per request, mapping, identity with cookie and JWT sign-in, MVC with
    /// OData, the OpenAPI document, the SignalR hub and the background used-space recalculation.
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// The cookie or bearer scheme is picked per request: a request with a bearer token is authenticated
        /// by the JWT handler, every other one by the sign-in cookie.
        /// </summary>
        private const string CookieOrJwtScheme = "CookieOrJwt";

        public Startup(IConfiguration configuration, IWebHostEnvironment environment)
        {
            Configuration = configuration;
            Environment = environment;
        }

        public IConfiguration Configuration { get; }

        public IWebHostEnvironment Environment { get; }

        public void ConfigureServices(IServiceCollection services)
        {
            // Options bound from appsettings.
            services.Configure<ApplicationSettings>(Configuration);
            services.Configure<DatabaseOptions>(Configuration.GetSection("ConnectionStrings"));
            services.Configure<ManagementServiceClientOptions>(Configuration.GetSection(ManagementServiceClientOptions.ManagementServiceClient));
            services.Configure<ApiClientOptions>(Configuration.GetSection("ApiClient"));
            services.AddRedirectHttpsToHttpMiddleware(options => Configuration.GetSection("RedirectHttpsToHttp").Bind(options));
            var jwtOptions = Configuration.GetSection("Jwt").Get<JwtOptions>();
            services.AddSingleton(jwtOptions);

            services.AddHttpContextAccessor();
            services.AddSingleton<IActionContextAccessor, ActionContextAccessor>();

            // One EF6 context (and its connection) per request.
            var databaseOptions = Configuration.GetSection("ConnectionStrings").Get<DatabaseOptions>();
            DbProviderFactories.RegisterFactory("System.Data.SQLite", SQLiteFactory.Instance);
            services.AddScoped<DbConnection>(serviceProvider =>
            {
                var connection = DbProviderFactories.GetFactory(databaseOptions.ManagementServerDatabase_ProviderName ?? "System.Data.SQLite").CreateConnection();
                connection.ConnectionString = databaseOptions.ManagementServerDatabase;
                return connection;
            });
            services.AddScoped(serviceProvider => new ManagementServerDatabase(serviceProvider.GetRequiredService<DbConnection>()));

            services.AddAutoMapper(typeof(Startup).Assembly, typeof(Common.Models.User).Assembly);

            // ASP.NET Core Identity over the database's users.
            services.AddScoped<IUserStore<ApplicationUser>, ApplicationUserStore>();
            services.AddScoped<IPasswordHasher<ApplicationUser>, ApplicationUserPasswordHasher>();
            services.AddIdentityCore<ApplicationUser>()
                .AddSignInManager()
                .AddDefaultTokenProviders();
            services.AddScoped<IUserClaimsPrincipalFactory<ApplicationUser>, UserClaimsPrincipalFactory<ApplicationUser>>();

            services.AddScoped<CustomCookieAuthenticationEvents>();
            services.AddAuthentication(options =>
                {
                    options.DefaultScheme = CookieOrJwtScheme;
                    options.DefaultChallengeScheme = CookieOrJwtScheme;
                })
                .AddPolicyScheme(CookieOrJwtScheme, CookieOrJwtScheme, options =>
                {
                    options.ForwardDefaultSelector = context =>
                        context.Request.Headers.Authorization.ToString().StartsWith(JwtBearerDefaults.AuthenticationScheme + " ", StringComparison.OrdinalIgnoreCase)
                            ? JwtBearerDefaults.AuthenticationScheme
                            : IdentityConstants.ApplicationScheme;
                })
                .AddCookie(IdentityConstants.ApplicationScheme, options =>
                {
                    options.LoginPath = "/Account/Login";
                    options.LogoutPath = "/Account/LogOff";
                    options.EventsType = typeof(CustomCookieAuthenticationEvents);
                })
                .AddCookie(IdentityConstants.ExternalScheme)
                .AddCookie(IdentityConstants.TwoFactorUserIdScheme)
                .AddJwtBearer(options =>
                {
                    options.TokenValidationParameters = new TokenValidationParameters
                    {
                        ValidateIssuer = true,
                        ValidIssuer = jwtOptions.ValidIssuer,
                        ValidateAudience = true,
                        ValidAudience = jwtOptions.ValidAudience,
                        ValidateIssuerSigningKey = true,
                        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwtOptions.SecretKey)),
                        RoleClaimType = ClaimTypes.Role,
                        NameClaimType = ClaimTypes.Name
                    };
                });

            // The policies 022 names, each the UserExtensions check of the same name; "admin" is the
            // administrator's own permission.
            services.AddAuthorization(options =>
            {
                foreach (var field in typeof(AuthorizationPolicyConstants).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    var policyName = (string)field.GetValue(null);
                    var check = typeof(UserExtensions).GetMethod(policyName, new[] { typeof(ClaimsPrincipal) });
                    if (check != null)
                    {
                        options.AddPolicy(policyName, policy => policy.RequireAssertion(context => (bool)check.Invoke(null, new object[] { context.User })));
                    }
                }

                options.AddPolicy(ManagementServer.Common.PermissionConstants.Admin, policy => policy.RequireRole(ManagementServer.Common.PermissionConstants.Admin));
            });

            services.AddScoped(serviceProvider => new ClientIpCheckActionFilter(
                Configuration["AdminSafeList"],
                serviceProvider.GetRequiredService<ILoggerFactory>().CreateLogger<ClientIpCheckActionFilter>()));

            services
                .AddControllersWithViews(options =>
                {
                    options.AddTrimModelBinderProvider();
                    options.ModelBinderProviders.Insert(0, new QueryBooleanModelBinderProvider());
                    // The OData formatters carry no media types of their own until routing sets them; the
                    // OpenAPI generator needs one on each.
                    foreach (var formatter in options.OutputFormatters.OfType<Microsoft.AspNet.OData.Formatter.ODataOutputFormatter>().Where(x => x.SupportedMediaTypes.Count == 0))
                    {
                        formatter.SupportedMediaTypes.Add(new Microsoft.Net.Http.Headers.MediaTypeHeaderValue("application/prs.odatatestxx-odata"));
                    }
                })
                .AddNewtonsoftJson();
            services.AddFluentValidationAutoValidation();
            services.FindValidatorsInAssemblyContaining<Common.Models.User>();
            services.FindValidatorsInAssemblyContaining<Startup>();

            services.AddProblemDetails(options =>
            {
                options.IncludeExceptionDetails = (context, exception) => Environment.IsDevelopment();
                options.Map<StatusCodeException>(exception => new StatusCodeProblemDetails(exception.StatusCode));
            });

            // OData with the model configurations, the custom serializer and its property handlers.
            services.AddOData();
            services.AddSingleton<IODataResourceProcessor, ODataResourceProcessor>();
            foreach (var handlerType in typeof(Startup).Assembly.GetTypes().Where(x => !x.IsAbstract && !x.IsInterface))
            {
                foreach (var handlerInterface in handlerType.GetInterfaces().Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IODataResourcePropertyHandler<,>)))
                {
                    services.AddSingleton(handlerInterface, handlerType);
                }
            }

            services.TryAddEnumerable(ServiceDescriptor.Transient<Microsoft.AspNetCore.Mvc.ApiExplorer.IApiDescriptionProvider, ODataApiDescriptionProvider>());
            services.AddOpenApiDocument(settings =>
            {
                settings.Title = "Management Server API";
                settings.OperationProcessors.Add(new PreferOperationProcessor());
                settings.OperationProcessors.Add(new ProblemDetailsContentTypeOperationProcessor());
                settings.OperationProcessors.Add(new ReturnStatusCodeDecriptionOperationProcessor());
                settings.OperationProcessors.Add(new SecurityRequirementsOperationProcessor());
                settings.DocumentProcessors.Add(new SwaggerDefaultValuesDocumentProcessor());
            });

            services.AddSignalR();
            services.AddSingleton<ManagementBroadcaster>();

            services.AddSingleton<IPeriodicRecalculateUsedSpaceBackgroundServiceOptions, PeriodicRecalculateUsedSpaceBackgroundServiceOptions>();
            services.AddHostedService<PeriodicRecalculateUsedSpaceBackgroundService>();

            // The services, repositories and providers the controllers, endpoints, hub and pages take.
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            app.UseProblemDetails();
            app.UseStatusCodePagesWithReExecute("/Home/Error", "?statusCode={0}");

            if (Configuration.Get<ApplicationSettings>().UseHttps)
            {
                app.UseRewriter(new RewriteOptions().Add(new RewriteHttpToHttpsRule("^http://", "https://", true)));
                app.UseRedirectHttpsToHttpMiddleware();
            }

            app.UseStaticFiles();
            app.UseRouting();
            app.UseAuthentication();
            app.UseAuthorization();
            app.UseMustChangePassword();

            app.UseOpenApi();
            app.UseSwaggerUi();

            var modelConfigurations = app.ApplicationServices.GetServices<IModelConfiguration>().ToList();
            var apiVersion = new ApiVersion(1, 0);
            app.UseEndpoints(endpoints =>
            {
                endpoints.Select().Filter().OrderBy().Count().Expand().MaxTop(null);
                endpoints.MapODataRoute("odata", "api", builder =>
                {
                    builder.AddService(Microsoft.OData.ServiceLifetime.Singleton, serviceProvider => BuildEdmModel(app.ApplicationServices, apiVersion));
                    builder.AddService<ODataSerializerProvider>(Microsoft.OData.ServiceLifetime.Singleton, serviceProvider => new CustomODataSerializerProvider(serviceProvider, app.ApplicationServices.GetRequiredService<IODataResourceProcessor>()));
                    builder.AddService<System.Collections.Generic.IEnumerable<Microsoft.AspNet.OData.Routing.Conventions.IODataRoutingConvention>>(Microsoft.OData.ServiceLifetime.Singleton,
                        serviceProvider => Microsoft.AspNet.OData.Routing.Conventions.ODataRoutingConventions.CreateDefaultWithAttributeRouting("odata", endpoints.ServiceProvider));
                });
                endpoints.EnableDependencyInjection();
                endpoints.MapHub<ManagementHub>("/signalr");
                endpoints.MapControllers();
                endpoints.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");
            });
        }

        private static IEdmModel BuildEdmModel(IServiceProvider serviceProvider, ApiVersion apiVersion)
        {
            var builder = new ODataConventionModelBuilder(serviceProvider);
            foreach (var modelConfiguration in typeof(Startup).Assembly.GetTypes()
                         .Where(x => typeof(IModelConfiguration).IsAssignableFrom(x) && !x.IsAbstract)
                         .Select(x => (IModelConfiguration)Activator.CreateInstance(x)))
            {
                modelConfiguration.Apply(builder, apiVersion, "api");
            }

            return builder.GetEdmModel();
        }
    }
}
