/*
 * Wires SignalR into Unity dependency injection: it reads the detailed-errors setting, registers
 * one shared broadcaster, lets the container build both hubs, maps the hub routes and adds logging
 * and error-handling pipeline modules.
 */
namespace ManagementServer.Web.App_Start
{
    using DependencyResolver;
    using ManagementServer.Service.BLL.Repository;
    using Hubs;
    using Microsoft.AspNet.SignalR;
    using System.Web.Routing;
    using Microsoft.Practices.Unity;

    public class SignalRConfig
    {
        /// <summary>
        /// Configure SignalR to work with Unity Dependency Injection
        /// </summary>
        /// <param name="container"></param>
        internal static void Configure(IUnityContainer container)
        {
            ApplicationSettingsRepository applicationSettingsRepository = container.Resolve<ApplicationSettingsRepository>();
            bool enableDetailedErrors = applicationSettingsRepository.GetEnableDetailedErrors();
            HubConfiguration hubConfiguration = new HubConfiguration { EnableDetailedErrors = enableDetailedErrors };

            ManagementBroadcaster managementBroadcaster = new ManagementBroadcaster(container);
            // ContainerControlledLifetimeManager makes the container hand back this same
            // broadcaster instance on every resolve.
            container.RegisterInstance(managementBroadcaster, new ContainerControlledLifetimeManager());

            SignalRUnityDependencyResolver dependencyResolver = new SignalRUnityDependencyResolver(container);
            // Each hub request is routed to the container, so hub constructor dependencies come
            // from Unity registrations.
            dependencyResolver.Register(typeof(ManagementHub), () => container.Resolve<ManagementHub>());
            dependencyResolver.Register(typeof(AgentHub), () => container.Resolve<AgentHub>());

            // This is assigned before MapHubs so that hub activation uses the Unity-backed
            // resolver.
            GlobalHost.DependencyResolver = dependencyResolver;
            RouteTable.Routes.MapHubs(hubConfiguration);
            GlobalHost.HubPipeline.AddModule(new LoggingPipelineModule());
            GlobalHost.HubPipeline.AddModule(new ErrorHandlingPipelineModule());
        }
    }
}
