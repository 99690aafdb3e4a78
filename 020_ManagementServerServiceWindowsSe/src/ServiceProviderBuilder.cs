/*
 * Builds the dependency injection container for the Windows service host: settings objects
 * carrying the database command timeout and agent operation timeout, the management, license,
 * agent and identity services, a membership provider, an Enterprise Library exception manager and
 * AutoMapper profiles. ConfigureServices also changes global state, resetting the static
 * ExceptionPolicy to the manager it builds and initializing the membership provider, so each call
 * has effects beyond the returned collection. Build feeds the static profile assembly list into
 * ConfigureServices and compiles the result into a provider.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.EFProviders.Security;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.EqualityComparers;
using ManagementServer.Service.BLL.Factories;
using ManagementServer.Service.BLL.Helpers;
using ManagementServer.Service.BLL.Jobs.Log;
using ManagementServer.Service.BLL.Mapping.Actions;
using ManagementServer.Service.BLL.Mapping.Profiles;
using ManagementServer.Service.BLL.Mapping.Resolvers;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Service.Library;
using ManagementServer.Service.Library.AgentService;
using ManagementServer.Service.Library.Configuration;
using ManagementServer.Service.Library.Mapping.Profiles;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

namespace ManagementServer.Service.WindowsServiceHost
{
    public class ServiceProviderBuilder
    {
        /// <summary>
        /// The two assemblies scanned for AutoMapper profiles when Build is used: the one holding
        /// AgentDeviceProfile and the one holding AgentSettingsProfile.
        /// </summary>
        public static Assembly[] AutoMapperProfileAssemblies { get; } =
                new[] { typeof(ManagementServer.Service.BLL.Mapping.Profiles.AgentDeviceProfile).Assembly, typeof(AgentSettingsProfile).Assembly };

        /// <summary>
        /// A null command timeout is passed unchanged into DatabaseSettings and each
        /// ManagementServerDatabase. With no profile assemblies AutoMapper is not registered, so
        /// IMapper cannot be resolved from the result.
        /// </summary>
        public IServiceCollection ConfigureServices(int? databaseCommandTimeoutInSeconds,
                                                    TimeSpan operationTimeout,
                                                    params Assembly[] autoMapperProfileAssemblies)
        {
            // Singletons here are shared for the container's lifetime, while AgentStreamService is
            // created anew on every resolve.
            var s = new ServiceCollection()
                              .AddSingleton(new DatabaseSettings
                              {
                                  CommandTimeoutInSeconds = databaseCommandTimeoutInSeconds
                              })
                              .AddSingleton<IManagementService, ManagementService>()
                              .AddSingleton<IReliableManagementService, ReliableManagementService>()
                              .AddTransient<IAgentStreamService, AgentStreamService>()
                              .AddSingleton<ILicenseService, LicenseService>()
                              .AddSingleton<IDateTimeProvider, DateTimeProvider>();

            // The manager is built from the default Enterprise Library configuration source; Reset
            // then clears the static ExceptionPolicy before the new manager is installed with
            // replace enabled, so static handling calls and the singleton registered below use the
            // same instance.
            var exceptionManager = new ExceptionPolicyFactory(ConfigurationSourceFactory.Create()).CreateManager();
            ExceptionPolicy.Reset();
            ExceptionPolicy.SetExceptionManager(exceptionManager, replaceExceptionManager: true);

            // One provider instance is initialized with no name and empty settings, then
            // registered below as both IMembershipProvider and IRoleProvider, so both resolve to
            // the same object.
            var provider = new EFMembershipProvider();
            provider.Initialize(name: null, config: new NameValueCollection());

            // ManagementServerDatabase is scoped, giving one database object per scope built with
            // the same command timeout; the two ManagementServiceHelper registrations are distinct
            // types from different namespaces.
            var frameworkServiceCollection = s.AddLogging()
                                              .AddTransient<DateTimeTruncatedResolver>()
                                              .AddSingleton<AgentAmazonS3CompatibleDeviceAfterMapAction>()
                                              .AddSingleton<CloudStorageAccountValueCalculator>()
                                              .AddSingleton<ILicenseService, LicenseService>()
                                              .AddSingleton<ILicenseServerApiClientFactory, LicenseServerApiClientFactory>()
                                              .AddSingleton<IAgentHubConnectionFactory, AgentHubConnectionFactory>()
                                              .AddSingleton<DeviceComparer>()
                                              .AddScoped(options => new ManagementServerDatabase(databaseCommandTimeoutInSeconds))
                                              .AddSingleton<ManagementServiceHelper>()
                                              .AddSingleton<Library.ManagementServiceHelper>()
                                              .AddSingleton<CultureInfoBehavior>()
                                              .AddSingleton<CultureInfoInspector>()
                                              .AddSingleton<IMembershipProvider>(provider)
                                              .AddSingleton<IRoleProvider>(provider)
                                              .AddSingleton(exceptionManager)
                                              .AddSingleton<LogReader>()
                                              .AddSingleton<IOperationContextProvider, OperationContextProvider>()
                                              .AddTransient<IProductUpdateCacheFactory, ProductUpdateCacheFactory>()
                                              .AddTransient<IAgentService, AgentService>()
                                              .AddSingleton(new AgentServiceSettings
                                              {
                                                  OperationTimeout = operationTimeout
                                              });

            // Registers ASP.NET Core Identity for the application user and role types, with the
            // custom user manager, sign-in manager and stores taking the place of the defaults.
            frameworkServiceCollection.AddIdentity<ApplicationUser, ApplicationRole>()
                                      .AddUserManager<ApplicationUserManager>()
                                      .AddSignInManager<ApplicationSignInManager>()
                                      .AddUserStore<ApplicationUserStore>()
                                      .AddRoleStore<ApplicationRoleStore>();

            if (autoMapperProfileAssemblies.Any())
            {
                frameworkServiceCollection.AddAutoMapper(autoMapperProfileAssemblies);
            }

            return frameworkServiceCollection;
        }

        /// <summary>
        /// Each call builds a new container and repeats the global exception policy reset and
        /// membership provider setup.
        /// </summary>
        public IServiceProvider Build(int? databaseCommandTimeoutInSeconds, TimeSpan operationTimeout)
        {
            var serviceProvider = ConfigureServices(databaseCommandTimeoutInSeconds,
                                                    operationTimeout,
                                                    AutoMapperProfileAssemblies).BuildServiceProvider();

            return serviceProvider;
        }
    }
}
