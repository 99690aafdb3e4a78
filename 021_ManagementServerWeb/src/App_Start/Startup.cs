/*
 * Builds the Web API configuration around one Unity container. It makes Unity the API's dependency
 * resolver, then runs SignalR, OData, Web API, Swagger, SSL, validation, logging and web hook
 * setup in turn. Last, it turns on verbose System.Diagnostics tracing at Info level and above.
 * Configuration supplies the application-wide container, while Configure accepts any container.
 */
using System.Net.Http;
using System.Web.Http;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.MessageHandlers;
using Microsoft.AspNet.SignalR;
using Microsoft.Practices.Unity;
using Unity.WebApi;

namespace ManagementServer.Web.App_Start
{
    public class Startup
    {
        public static void Configuration(HttpConfiguration config)
        {
            IUnityContainer iocContainer = UnityConfig.GetConfiguredContainer();
            Configure(config, iocContainer);
        }

        public static void Configure(HttpConfiguration config, IUnityContainer container)
        {
            // https://docs.microsoft.com/en-us/aspnet/web-api/overview/advanced/using-the-unity-dependency-injection-container-asp-net-web-api
            config.DependencyResolver = new UnityDependencyResolver(container);

            SignalRConfig.Configure(container);

            // OData registration runs before WebApiConfig and SwaggerConfig. Its body maps
            // attribute routes and installs a namespace-based controller selector on this same
            // configuration.
            ODataConfig.Register(config);
            WebApiConfig.Register(config);
            SwaggerConfig.Register(config);

            ApplicationSettingsRepository applicationSettingsRepository = container.Resolve<ApplicationSettingsRepository>();
            SslCertificateValidator.IgnoreSslCertificateErrors(applicationSettingsRepository.GetIgnoreSSLCertificateErrorsSetting());

            FluentValidationConfig.Configure(container);

            config.MessageHandlers.Add(new LogRequestAndResponseHandler());
            WebHookConfig.Register(config, container);

            var traceWriter = config.EnableSystemDiagnosticsTracing();

            traceWriter.IsVerbose = true;
            traceWriter.MinimumLevel = System.Web.Http.Tracing.TraceLevel.Info;
        }
    }
}
