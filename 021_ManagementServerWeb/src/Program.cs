/*
 * Starts the program either as an ASP.NET Core web host or as a Windows service installer or
 * uninstaller, chosen by a command-line verb. Running builds a configuration of its own first
 * (ASPNETCORE_ environment variables, command line, environment-specific and machine-specific JSON
 * files) to find the content root, then hands that configuration to the default host builder,
 * where Kestrel's endpoints and HTTPS are set from it. The static logger is set before the host is
 * built, or lazily when the host is built without Main.
 */
using CommandLine;
using ManagementServer.Web.Configuration;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Web;
using PInvoke;
using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;

namespace ManagementServer.Web
{
    public class Program
    {
        /// <summary>
        /// Install and uninstall both use ServiceName, so after a change uninstall no longer finds
        /// a service installed under the old name.
        /// </summary>
        private const string ServiceName = "Management Web Server";
        private const string ServiceDisplayName = "Management Web Server";
        private const string ServiceDescription = "Management Web Server";
        private static NLog.Logger logger;

        /// <summary>
        /// Returns 0 on success and 1 when parsing fails or any verb throws.
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                // The run verb gets the raw args rather than the parsed options, so the host's
                // command-line configuration sees every argument.
                return Parser.Default.ParseArguments<RunOptions, InstallServiceOptions, UninstallServiceOptions>(args)
                    .MapResult(
                        (RunOptions opts) => RunAndReturnExitCode(args),
                        (InstallServiceOptions opts) => InstallServiceAndReturnExitCode(opts),
                        (UninstallServiceOptions opts) => UninstallServiceAndReturnExitCode(),
                        errs => 1);
            }
            catch(Exception ex)
            {
                // An exception rethrown by RunAndReturnExitCode lands here after its finally block
                // has shut NLog down, so it goes to the console instead.
                Console.WriteLine(ex);
                return 1;
            }
        }

        private static int InstallServiceAndReturnExitCode(InstallServiceOptions opts)
        {
            // The service command line names ManagementServer.Web.exe beside the executing
            // assembly, quoted so a path with spaces stays one argument; it passes no verb, so the
            // service starts through the default run verb.
            string assemblyPath = Path.Combine(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName, "ManagementServer.Web.exe");
            string serviceStartCommand = "\"" + assemblyPath + "\"";

            // Only Automatic gives auto start; Manual and every other mode give demand start.
            AdvApi32.ServiceStartType startType = AdvApi32.ServiceStartType.SERVICE_DEMAND_START;
            if (opts.StartMode == ServiceStartMode.Automatic)
                startType = AdvApi32.ServiceStartType.SERVICE_AUTO_START;

            // 0 is returned only if this call does not throw.
            WindowsServiceManager.InstallService(ServiceName, ServiceDisplayName, ServiceDescription, serviceStartCommand, startType);

            return 0;
        }

        private static int UninstallServiceAndReturnExitCode()
        {
            WindowsServiceManager.StopAndDeleteService(ServiceName);

            return 0;
        }

        private static int RunAndReturnExitCode(string[] args)
        {
            // NLog: setup the logger first to catch all errors. nlog.config is read from beside the
            // program, whatever the working directory (dotnet run, a service manager).
            logger = NLogBuilder.ConfigureNLog(Path.Combine(AppContext.BaseDirectory, "nlog.config")).GetCurrentClassLogger();
            try
            {
                logger.Debug("Application starting up...");
                logger.Debug(string.Format("EnvironmentVersion: {0}", Environment.Version));
                // Run blocks until the host shuts down, for example when the service is stopped.
                CreateHostBuilder(args).Build().Run();

                return 0;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Stopped program because of exception");
                throw;
            }
            finally
            {
                // Ensure to flush and stop internal timers/threads before application-exit (Avoid segmentation fault on Linux)
                LogManager.Shutdown();
            }
        }

        private static IHostBuilder CreateHostBuilder(string[] args)
        {
            // Tools that build the host without Main (WebApplicationFactory in the tests) find
            // this method by name; NLog is then configured by the host's UseNLog alone.
            logger ??= LogManager.GetCurrentClassLogger();

            // Only DOTNET_ENVIRONMENT picks the JSON file here; ASPNETCORE_ENVIRONMENT does not.
            var environment = Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT");

            // Later sources win on equal keys, so the JSON files added below override both the
            // ASPNETCORE_ variables and the command line.
            IConfigurationBuilder configurationBuilder =  new ConfigurationBuilder()
                .SetBasePath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location))
                .AddEnvironmentVariables("ASPNETCORE_")
                .AddCommandLine(args);

            // Development loads only the optional Development file and skips appsettings.json; any
            // other environment requires appsettings.json, and Build throws if it is missing.
            if (environment == Environments.Development)
                configurationBuilder.AddJsonFile("appsettings.Development.json", true, true);
            else
                configurationBuilder.AddJsonFile("appsettings.json", false, true);

            // Added last, an optional per-machine file such as appsettings.SERVER1.json overrides
            // every earlier source.
            configurationBuilder.AddJsonFile($"appsettings.{Environment.MachineName}.json", true, true);

            // Writes each source to the debug log for diagnostics; the configuration is not
            // changed.
            foreach (IConfigurationSource configurationSource in configurationBuilder.Sources)
            {
                switch (configurationSource)
                {
                    case ChainedConfigurationSource chainedConfigurationSource:
                        logger.Debug("ChainedConfigurationSource");
                        break;
                    case Microsoft.Extensions.Configuration.Json.JsonConfigurationSource jsonConfigurationSource:
                        logger.Debug("JsonConfigurationSource: " + jsonConfigurationSource.Path);
                        break;
                    case Microsoft.Extensions.Configuration.EnvironmentVariables.EnvironmentVariablesConfigurationSource environmentVariablesConfigurationSource:
                        logger.Debug("EnvironmentVariablesConfigurationSource.Prefix: " + environmentVariablesConfigurationSource.Prefix);
                        break;
                    case Microsoft.Extensions.Configuration.CommandLine.CommandLineConfigurationSource commandLineConfigurationSource:
                        logger.Debug("CommandLineConfigurationSource.Args: " + string.Join(" ", commandLineConfigurationSource.Args));
                        break;
                    default:
                        logger.Debug($"ConfigurationSource: {configurationSource}");
                        break;
                }
            }

            IConfigurationRoot configuration = configurationBuilder.Build();

            ApplicationSettings applicationSettings = configuration.Get<ApplicationSettings>();

            // Without ContentRoot, the content root is the parent of the assembly's folder: an
            // assembly in C:\app\bin gives C:\app.
            var contentRoot = applicationSettings.ContentRoot ?? Directory.GetParent(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName).FullName;

            string contentRootFullPath = contentRoot;
            // A relative ContentRoot is resolved against the assembly folder, not the working
            // directory: "..\site" with the assembly in C:\app\bin gives C:\app\site.
            if (!Path.IsPathRooted(contentRoot))
                contentRootFullPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), contentRoot));

            // The web root is always wwwroot under the resolved content root.
            string webRootFullPath = Path.Combine(contentRootFullPath, "wwwroot");

            return Host.CreateDefaultBuilder(args)
                .UseWindowsService()
                .ConfigureAppConfiguration((HostBuilderContext hostingContext, IConfigurationBuilder config) =>
                {
                    // Added after the default sources, this configuration overrides them on equal
                    // keys.
                    config.AddConfiguration(configuration);

                    IHostEnvironment env = hostingContext.HostingEnvironment;

                    logger.Debug("ApplicationName: " + env.ApplicationName);
                    logger.Debug("ContentRootPath: " + env.ContentRootPath);
                    logger.Debug("EnvironmentName: " + env.EnvironmentName);
                })
               .ConfigureWebHostDefaults(webBuilder =>
               {
                   webBuilder.UseContentRoot(contentRootFullPath)
                   .UseWebRoot(webRootFullPath)
                   // The packages' and 023's files (_content/..., _framework/blazor.server.js) come from
                   // the build's static web assets manifest in every environment, not only in
                   // Development; a published copy has them under wwwroot and no manifest.
                   .UseStaticWebAssets()
                   .UseKestrel((WebHostBuilderContext context, KestrelServerOptions options) => {
                       // Reads the host's final configuration, which includes the earlier
                       // configuration added above, so ListenAddress, PortNumber and UseHttps come
                       // from the same files.
                       ApplicationSettings config = context.Configuration.Get<ApplicationSettings>();
                       options.AddServerHeader = false;
                       Action<ListenOptions> configureEndpoint = configure => {
                           // HTTPS is used only when UseHttps is true; with no arguments, UseHttps
                           // relies on Kestrel's default certificate. Otherwise the endpoint
                           // serves plain HTTP.
                           if (config.UseHttps == true)
                           {
                               configure.UseHttps();
                           }
                       };
                       // ListenAddress names one address (127.0.0.1 keeps the server local);
                       // without it every interface listens.
                       if (string.IsNullOrEmpty(config.ListenAddress))
                           options.ListenAnyIP(config.PortNumber, configureEndpoint);
                       else
                           options.Listen(System.Net.IPAddress.Parse(config.ListenAddress), config.PortNumber, configureEndpoint);
                   })
                   .UseIIS()
                   .UseStartup<Startup>()
                   .UseKestrel(options =>
                   {
                       // A second UseKestrel adds to the earlier options instead of replacing
                       // them; it raises the request body limit to 1024³ = 1,073,741,824 bytes (1
                       // GiB).
                       options.Limits.MaxRequestBodySize = 1024L * 1024L * 1024L;
                   });
               })
               .UseNLog();
        }

        /// <summary>
        /// Being the default, run is chosen when no verb is given, which is how the installed
        /// service starts.
        /// </summary>
        [Verb("run", isDefault: true)]
        private class RunOptions
        {
        }

        /// <summary>
        /// The install verb registers the service; a start mode can be given with --startMode.
        /// </summary>
        [Verb("install")]
        private class InstallServiceOptions
        {
            /// <summary>
            /// The default is ServiceStartMode.Manual. Any other mode except Automatic
            /// installs as demand start.
            /// </summary>
            [Option("startMode", Default = ServiceStartMode.Manual)]
            public ServiceStartMode StartMode { get; set; }
        }

        /// <summary>
        /// The uninstall verb stops and deletes the service registered under ServiceName.
        /// </summary>
        [Verb("uninstall")]
        private class UninstallServiceOptions
        {
        }
    }

    public class SharedResources
    {
    }
}
