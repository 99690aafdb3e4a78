using System;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Text;
using AutoMapper;
using AutoMapper.Internal;
using FluentValidation.AspNetCore;
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.EqualityComparers;
using ManagementServer.Service.BLL.Factories;
using ManagementServer.Service.BLL.Helpers;
using ManagementServer.Service.BLL.Jobs.Log;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Service.Library;
using ManagementServer.Service.Library.Configuration;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.Common.AmazonS3;
using ManagementServer.Web.Common.CloudStorageAccounts;
using ManagementServer.Web.Common.Helpers;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using ManagementServer.Web.Common.Models.Validator;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.ExceptionHandling;
using ManagementServer.Web.Helpers;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.Providers;
using ManagementServer.Web.Repositories;
using ManagementServer.Web.Services;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Validation;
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
using BlazorPro.BlazorSize;
using ManagementServer.Web.Razor.Extensions;
using MudBlazor.Services;
using Microsoft.OData;
using Microsoft.OData.Edm;
using static ManagementServer.Web.Modules.RedirectHttpsToHttpMiddleware;
using ApplicationSettings = ManagementServer.Web.Configuration.ApplicationSettings;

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
            // The session the pages need ([PerSessionAuthorize]; UserProvider keeps the signed-in
            // user's password in it for the management service), kept in memory.
            services.AddDistributedMemoryCache();
            services.AddSession();
            services.AddSingleton<IActionContextAccessor, ActionContextAccessor>();

            // One EF6 context (and its connection) per request.
            var databaseOptions = Configuration.GetSection("ConnectionStrings").Get<DatabaseOptions>();
            DbProviderFactories.RegisterFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SQLiteFunction.RegisterFunction(typeof(Sqlite.SQLiteBigCountFunction));
            services.AddScoped<DbConnection>(serviceProvider =>
            {
                var connection = DbProviderFactories.GetFactory(databaseOptions.ManagementServerDatabase_ProviderName ?? "System.Data.SQLite").CreateConnection();
                connection.ConnectionString = databaseOptions.ManagementServerDatabase;
                return connection;
            });
            services.AddScoped(serviceProvider => new ManagementServerDatabase(serviceProvider.GetRequiredService<DbConnection>()));

            // The maps of the web server (021), the web models (022), the business layer (016), the
            // management service library (018), whose repositories and helper run here too, and the Blazor UI (023).
            services.AddAutoMapper(configuration => configuration.Internal().ProjectionMappers.Insert(0, new Mapping.ProjectionMappers.NumericConversionProjectionMapper()),
                typeof(Startup).Assembly, typeof(Common.Models.User).Assembly,
                typeof(ManagementServer.Service.BLL.Mapping.Profiles.AgentDeviceProfile).Assembly, typeof(ManagementServiceHelper).Assembly,
                typeof(ManagementServer.Web.Razor.App).Assembly);

            // ASP.NET Core Identity over the database's users.
            services.AddScoped<IUserStore<ApplicationUser>, ApplicationUserStore>();
            services.AddScoped<IPasswordHasher<ApplicationUser>, ApplicationUserPasswordHasher>();
            services.AddIdentityCore<ApplicationUser>()
                .AddSignInManager()
                .AddDefaultTokenProviders();
            services.AddScoped<IUserClaimsPrincipalFactory<ApplicationUser>, ApplicationUserClaimsPrincipalFactory>();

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
            // administrator (the user store gives the user named admin the role "Administrator").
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

                options.AddPolicy(ManagementServer.Common.PermissionConstants.Admin, policy => policy.RequireAssertion(context => context.User.IsAdministrator()));

                // Every page and endpoint needs a signed-in user unless it says [AllowAnonymous]
                // (sign-in, token, web hooks, error pages), as those attributes expect.
                options.FallbackPolicy = new Microsoft.AspNetCore.Authorization.AuthorizationPolicyBuilder().RequireAuthenticatedUser().Build();
            });

            services.AddScoped(serviceProvider => new ClientIpCheckActionFilter(
                Configuration["AdminSafeList"],
                serviceProvider.GetRequiredService<ILoggerFactory>().CreateLogger<ClientIpCheckActionFilter>()));

            services
                .AddControllersWithViews(options =>
                {
                    options.AddTrimModelBinderProvider();
                    options.Filters.Add(new EntityFrameworkQueryableResultFilter());
                    options.Filters.Add(new FluentValidationActionFilter());
                    options.Conventions.Add(new Routing.ControllerNameAttributeConvention());
                    options.ModelBinderProviders.Insert(0, new QueryBooleanModelBinderProvider());
                    // The OData formatters carry no media types of their own until routing sets them; the
                    // OpenAPI generator needs one on each.
                    foreach (var formatter in options.OutputFormatters.OfType<Microsoft.AspNet.OData.Formatter.ODataOutputFormatter>().Where(x => x.SupportedMediaTypes.Count == 0))
                    {
                        formatter.SupportedMediaTypes.Add(new Microsoft.Net.Http.Headers.MediaTypeHeaderValue("application/prs.odatatestxx-odata"));
                    }
                })
                .AddNewtonsoftJson();
            // Validators built with settings of their own (a flag, a repository chosen by the caller)
            // are made by their callers, not by the container.
            services.FindValidatorsInAssemblyContaining<Common.Models.User>(IsConstructibleByContainer);
            services.FindValidatorsInAssemblyContaining<Startup>(IsConstructibleByContainer);
            // The Blazor forms' validators of 023's own view models (FluentValidationValidator with assembly scanning
            // off takes them from here); those of 022's request types stay out of the API's validation.
            services.FindValidatorsInAssemblyContaining<ManagementServer.Web.Razor.App>(scanResult => IsConstructibleByContainer(scanResult) &&
                scanResult.InterfaceType.GenericTypeArguments[0].Assembly == typeof(ManagementServer.Web.Razor.App).Assembly);

            services.AddProblemDetails(options =>
            {
                options.IncludeExceptionDetails = (context, exception) => Environment.IsDevelopment();
                options.Map<StatusCodeException>(exception => new StatusCodeProblemDetails(exception.StatusCode));
                // The business layer's "not found" exceptions are the 404s the endpoints document.
                foreach (var notFound in new[]
                         {
                             typeof(AgentIdNotFoundException), typeof(AgentGuidNotFoundException), typeof(ManagementServer.Service.BLL.UserNotFoundException),
                             typeof(ManagementServer.Service.BLL.Exceptions.GroupIdNotFoundException), typeof(ManagementServer.Service.BLL.Exceptions.GroupNoteNotFoundException),
                             typeof(ManagementServer.Service.BLL.Exceptions.JobIdNotFoundException), typeof(ManagementServer.Service.BLL.Exceptions.StorageServerNotFoundException),
                             typeof(ManagementServer.Service.BLL.Exceptions.AmazonS3CompatibleCloudStorageAccountNotFoundException),
                             typeof(ManagementServer.Service.BLL.Exceptions.AmazonS3CompatibleStorageServerNotFoundException),
                             typeof(ManagementServer.Service.BLL.Exceptions.CloudStorageAccountNotFoundException),
                             typeof(ManagementServer.Service.BLL.Exceptions.CloudStorageAccountComputerNotFoundException),
                             typeof(ManagementServer.Service.BLL.Exceptions.DeviceNotFoundException)
                         })
                {
                    options.Map<Exception>((context, exception) => notFound.IsInstanceOfType(exception),
                        (context, exception) => new ProblemDetails { Status = StatusCodes.Status404NotFound, Title = "Not Found", Detail = exception.Message, Type = "https://httpstatuses.io/404" });
                }

                // A group (or its agents) the signed-in user may not reach.
                options.Map<ManagementServer.Services.BLL.Exceptions.UnauthorizedGroupAccessException>(exception => new StatusCodeProblemDetails(StatusCodes.Status403Forbidden));
                // A request the validators refuse, as validation problem details (errors by property).
                options.Map<FluentValidation.ValidationException>(exception => new ValidationProblemDetails(
                    exception.Errors.GroupBy(error => error.PropertyName ?? string.Empty).ToDictionary(group => group.Key, group => group.Select(error => error.ErrorMessage).ToArray()))
                {
                    Status = StatusCodes.Status400BadRequest,
                    Detail = exception.Errors.Any() ? null : exception.Message
                });
                options.Map<System.ComponentModel.DataAnnotations.ValidationException>(exception => new ValidationProblemDetails(
                    new System.Collections.Generic.Dictionary<string, string[]> { [exception.ValidationResult?.MemberNames?.FirstOrDefault() ?? string.Empty] = new[] { exception.Message } })
                {
                    Status = StatusCodes.Status400BadRequest
                });
                options.Map<ManagementServer.Service.BLL.Exceptions.BackupClientLicenseKeyValidationException>(exception => new ProblemDetails
                    { Status = StatusCodes.Status400BadRequest, Title = "Bad Request", Detail = exception.Message, Type = "https://httpstatuses.io/400" });
                // The management service answers that the agent is not connected: the 404 the agent endpoints
                // document; any other fault it answers keeps its own message.
                options.Map<System.ServiceModel.FaultException>((context, exception) => exception.CreateMessageFault() is { HasDetail: true } fault &&
                    fault.GetReaderAtDetailContents().LocalName == nameof(ManagementServer.Service.Library.AgentUnavailableFault),
                    (context, exception) => new ProblemDetails { Status = StatusCodes.Status404NotFound, Title = "Not Found", Type = "https://httpstatuses.io/404",
                        Detail = System.Text.RegularExpressions.Regex.Replace(Attributes.ProducesStatus404AgentNotFoundResponseAttribute.ErrorMessage, "<[^>]+>", string.Empty) });
                options.Map<System.ServiceModel.FaultException>(exception => new ProblemDetails
                    { Status = StatusCodes.Status500InternalServerError, Title = "The management service could not complete the operation.", Detail = exception.Message, Type = "https://httpstatuses.io/500" });
                // The management service (agents, jobs, devices, restore) cannot be reached: the
                // operation is unavailable, not a server error.
                options.Map<System.ServiceModel.CommunicationException>(exception => new ProblemDetails
                {
                    Status = StatusCodes.Status503ServiceUnavailable,
                    Title = "The management service is unavailable.",
                    Detail = exception.Message,
                    Type = "https://httpstatuses.io/503"
                });
                options.Map<TimeoutException>(exception => new ProblemDetails
                    { Status = StatusCodes.Status503ServiceUnavailable, Title = "The management service is unavailable.", Detail = exception.Message, Type = "https://httpstatuses.io/503" });
                // An operation the management service has no counterpart for.
                options.Map<NotSupportedException>(exception => new ProblemDetails
                    { Status = StatusCodes.Status501NotImplemented, Title = "Not Implemented", Detail = exception.Message, Type = "https://httpstatuses.io/501" });
                // Two edits of the same record: the later one is refused.
                options.Map<System.Data.Entity.Infrastructure.DbUpdateConcurrencyException>(exception => new StatusCodeProblemDetails(StatusCodes.Status409Conflict));
                // A change the database's own rules refuse (a CHECK list of allowed values, a unique
                // column, a reference) is the request's fault, not the server's.
                options.Map<System.Data.Entity.Infrastructure.DbUpdateException>(
                    (context, exception) => !(exception is System.Data.Entity.Infrastructure.DbUpdateConcurrencyException) && exception.GetBaseException() is System.Data.SQLite.SQLiteException { ResultCode: System.Data.SQLite.SQLiteErrorCode.Constraint },
                    (context, exception) => new ProblemDetails
                    { Status = StatusCodes.Status409Conflict, Title = "Conflict", Detail = "The database refused the change: a value outside its allowed list, a name already taken, or a missing or still-used reference.", Type = "https://httpstatuses.io/409" });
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

            // The OData actions join the API explorer's descriptions, so the document lists them.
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
            // Scoped: it reads through the scoped repositories; the hub connections it tracks are static.
            services.AddScoped<ManagementBroadcaster>();

            services.AddSingleton<IPeriodicRecalculateUsedSpaceBackgroundServiceOptions, PeriodicRecalculateUsedSpaceBackgroundServiceOptions>();
            services.AddHostedService<PeriodicRecalculateUsedSpaceBackgroundService>();

            // The services, repositories and providers the controllers, endpoints, hub and pages take.
            AddApplicationServices(services);
        }

        /// <summary>
        /// The business layer (016) over the per-request database, the web server's own services,
        /// repositories and providers, and the management service connection. Per-request services
        /// are scoped, stateless helpers singletons.
        /// </summary>
        private void AddApplicationServices(IServiceCollection services)
        {
            // Clock, licences (the licence server's address from LicenseServerUri) and comparers.
            services.AddSingleton<IDateTimeProvider, DateTimeProvider>();
            services.AddSingleton<ILicenseServerApiClientFactory, LicenseServerApiClientFactory>();
            var licenseServerUri = Configuration["LicenseServerUri"];
            if (!string.IsNullOrEmpty(licenseServerUri))
            {
                LicenseServer.Common.LicenseService.Uri = new Uri(licenseServerUri);
            }

            services.AddSingleton(serviceProvider => new LicenseService(LicenseServer.Common.LicenseService.Uri.AbsoluteUri, serviceProvider.GetRequiredService<IDateTimeProvider>(), serviceProvider.GetRequiredService<ILicenseServerApiClientFactory>()));
            services.AddSingleton<ILicenseService>(serviceProvider => serviceProvider.GetRequiredService<LicenseService>());
            services.AddSingleton<CloudStorageAccountValueCalculator>();
            services.AddSingleton<DeviceComparer>();
            services.AddSingleton<BackupClientSetupInstallerCustomizationService>();
            services.AddScoped<IProductUpdateCacheFactory, ProductUpdateCacheFactory>();
            services.AddScoped<LogReader>();

            // Business-layer repositories and services (016).
            services.AddScoped<UserRepository>();
            services.AddScoped<RoleRepository>();
            services.AddScoped<StorageServerGroupRepository>();
            services.AddScoped<StorageServerRepository>();
            services.AddScoped<IStorageServerRepository>(serviceProvider => serviceProvider.GetRequiredService<StorageServerRepository>());
            services.AddScoped<StorageServerUserRepository>();
            services.AddScoped<CloudStorageAccountRepository>();
            services.AddScoped<ApplicationSettingsRepository>();
            services.AddScoped<AmazonS3CompatibleStorageServerRepository>();
            services.AddScoped<AgentRepository>();
            services.AddScoped<IAgentRepository>(serviceProvider => serviceProvider.GetRequiredService<AgentRepository>());
            services.AddScoped<AgentDeviceRepository>();
            services.AddScoped<IAgentDeviceRepository>(serviceProvider => serviceProvider.GetRequiredService<AgentDeviceRepository>());
            services.AddScoped<JobHistoryRepository>();
            services.AddScoped<PolicyRepository>();
            services.AddScoped<IPolicyRepository>(serviceProvider => serviceProvider.GetRequiredService<PolicyRepository>());
            services.AddScoped<ActionRepository>();
            services.AddScoped<ViewStateRepository>();
            services.AddScoped<CloudStorageAccountService>();
            services.AddScoped<ICloudStorageAccountService>(serviceProvider => serviceProvider.GetRequiredService<CloudStorageAccountService>());

            // The management service's helper (018) the account page changes passwords through.
            services.AddSingleton(new DatabaseSettings());
            services.AddScoped<ManagementServiceHelper>();

            // 022's job helpers (the job validators read the job, agent and device through them).
            services.AddScoped<IFileBackupJobAccessor, FileBackupJobAccessor>();
            services.AddScoped<IAgentIdAccessor, AgentIdAccessor>();
            services.AddScoped<IJobIdAccessor, JobIdAccessor>();
            services.AddScoped<IJobHelper, JobHelper>();

            // The web server's own providers, services and repositories.
            services.AddScoped<IUserProvider, UserProvider>();
            services.AddScoped<IUserTimeZoneProvider>(serviceProvider =>
            {
                var userTimeZoneProvider = new UserTimeZoneProvider();
                userTimeZoneProvider.SetUserTimeZoneInfo(serviceProvider.GetRequiredService<IHttpContextAccessor>().HttpContext);
                return userTimeZoneProvider;
            });
            services.AddScoped<AccessibilityService>();
            services.AddScoped<UserService>();
            services.AddScoped<AgentService>();
            services.AddScoped<JobService>();
            services.AddScoped<EmailService>();
            services.AddScoped<AgentDeviceService>();
            services.AddScoped<HttpEndpointPermissionsValidator>();
            services.AddScoped<UserInRoleRedirector>();
            services.AddScoped<ExceptionToModelErrorHandler>();
            services.AddScoped<HelperGenerator>();
            services.AddScoped<SwaggerExampleQueryStringValuesProvider>();
            services.AddScoped<BackupClientSetupInstallersRepository>();
            services.AddScoped<CountriesRepository>();
            services.AddScoped<TimeZonesRepository>();
            services.AddScoped<GroupRepository>();
            services.AddScoped<IAccessibleGroupValidator, AccessibleGroupValidator>();
            services.AddScoped<IUniqueBackupClientSetupInstallerApiValidator, UniqueBackupClientSetupInstallerApiValidator>();
            services.AddScoped<ManagementServer.Web.Common.Models.Roles.IUniqueRoleValidator, UniqueRoleValidator>();
            services.AddScoped<ManagementServer.Web.Common.Models.Groups.IUniqueGroupValidator, UniqueGroupValidator>();
            services.AddScoped<ExceptionHandlingAttribute>();

            // Cloud storage used space (S3 and the backup server).
            services.AddSingleton<IAmazonS3ClientServiceFactory, AmazonS3ClientServiceFactory>();
            services.AddSingleton<IAmazonS3UsedSpaceCalculator, AmazonS3UsedSpaceCalculator>();
            services.AddSingleton<IBackupServerClientFactory, BackupServerClientFactory>();
            services.AddSingleton<IRecalculateUsedSpaceService, RecalculateUsedSpaceService>();

            // The management service connection: one proxy per use, made for the signed-in user.
            services.AddSingleton<ManagementServiceClientFactory>();
            services.AddSingleton<ManagementServer.Service.Client.ManagementService.IManagementServiceCallback, ManagementServiceCallback>();
            services.AddScoped<ManagementServiceClientProxyFactory>();

            // The Blazor UI (023, served through HomeController.Blazor): its circuits, MudBlazor, the resize
            // listener, 023's own services and the API client its pages call this server through.
            services.AddServerSideBlazor();
            services.AddMudServices();
            services.AddResizeListener();
            services.AddCustomRazorComponents();
            services.AddScoped<ManagementServer.Web.Razor.Abstractions.IApiClientFactory, ApiClient.ApiClientFactory>();
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            app.UseProblemDetails();
            // Pages show their errors on the error page; API requests keep the status and get
            // problem details (written by the middleware above).
            app.UseWhen(context => !context.IsApiRequest(), pages => pages.UseStatusCodePagesWithReExecute("/Home/Error", "?statusCode={0}"));

            if (Configuration.Get<ApplicationSettings>().UseHttps)
            {
                app.UseRewriter(new RewriteOptions().Add(new RewriteHttpToHttpsRule("^http://", "https://", true)));
                app.UseRedirectHttpsToHttpMiddleware();
            }

            app.UseStaticFiles();
            // The OpenAPI document and its UI are open to everyone, like the sign-in they describe.
            app.UseOpenApi();
            app.UseSwaggerUi();
            app.UseRouting();
            app.UseSession();
            app.UseAuthentication();
            app.UseAuthorization();
            app.UseMustChangePassword();

            var apiVersion = new ApiVersion(1, 0);
            app.UseEndpoints(endpoints =>
            {
                endpoints.Select().Filter().OrderBy().Count().Expand().MaxTop(null);
                endpoints.MapODataRoute("odata", "api", builder =>
                {
                    builder.AddService(Microsoft.OData.ServiceLifetime.Singleton, serviceProvider => BuildEdmModel(app.ApplicationServices, apiVersion));
                    builder.AddService<ODataSerializerProvider>(Microsoft.OData.ServiceLifetime.Singleton, serviceProvider => new CustomODataSerializerProvider(serviceProvider, app.ApplicationServices.GetRequiredService<IODataResourceProcessor>()));
                    builder.AddService<Microsoft.AspNet.OData.Query.Expressions.FilterBinder>(Microsoft.OData.ServiceLifetime.Transient, serviceProvider => new ManagementServer.Web.OData.NullEqualityFilterBinder(serviceProvider));
                    builder.AddService<System.Collections.Generic.IEnumerable<Microsoft.AspNet.OData.Routing.Conventions.IODataRoutingConvention>>(Microsoft.OData.ServiceLifetime.Singleton,
                        serviceProvider => Microsoft.AspNet.OData.Routing.Conventions.ODataRoutingConventions.CreateDefaultWithAttributeRouting("odata", endpoints.ServiceProvider));
                });
                endpoints.EnableDependencyInjection();
                endpoints.MapHub<ManagementHub>("/signalr");
                // The management service reports job changes and disconnections here (HubConnectionUrl less "/signalr").
                endpoints.MapHub<AgentHub>("/AgentHub");
                endpoints.MapControllers();
                // The users list and the user wizard are Blazor pages (023 links and redirects to these); the MVC
                // UsersController keeps Details, Edit and Delete.
                endpoints.MapControllerRoute("blazorUsers", "Users/{create:regex(^Create$)?}", new { controller = "Home", action = "Blazor" });
                endpoints.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");
                endpoints.MapBlazorHub();
                endpoints.MapFallbackToController("{*path:nonfile:regex(^(?!api(/|$)))}", "Blazor", "Home");
            });
        }

        private static bool IsConstructibleByContainer(FluentValidation.AssemblyScanner.AssemblyScanResult scanResult) =>
            scanResult.ValidatorType.GetConstructors().Any(constructor => constructor.GetParameters().All(parameter =>
                !parameter.ParameterType.IsPrimitive && !parameter.ParameterType.IsEnum && parameter.ParameterType != typeof(string)));

        private static IEdmModel BuildEdmModel(IServiceProvider serviceProvider, ApiVersion apiVersion)
        {
            var builder = new ODataConventionModelBuilder(serviceProvider);
            foreach (var modelConfiguration in typeof(Startup).Assembly.GetTypes()
                         .Where(x => typeof(IModelConfiguration).IsAssignableFrom(x) && !x.IsAbstract)
                         .Select(x => (IModelConfiguration)Activator.CreateInstance(x)))
            {
                modelConfiguration.Apply(builder, apiVersion, "api");
            }

            // The convention builder adds every loaded subclass of a model type as a derived
            // entity type. The web server's own subclasses of the models are OpenAPI examples
            // (its models are 022's), and 022's JobTypesViewModel/JobStatusViewModel are the hub's
            // chart rows: none is part of the API, and as derived types they would put type tests
            // into every query Entity Framework runs for $select.
            var modelAssemblies = new[] { typeof(Startup).Assembly, typeof(Common.Models.User).Assembly };
            builder.Ignore(typeof(Startup).Assembly.GetTypes()
                .Where(type => type.IsClass && type.BaseType != null && modelAssemblies.Contains(type.BaseType.Assembly))
                .Concat(new[] { typeof(Common.Models.Jobs.JobTypesViewModel), typeof(Common.Models.Jobs.JobStatusViewModel) })
                .ToArray());

            return builder.GetEdmModel();
        }
    }
}
