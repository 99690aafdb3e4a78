/*
 * Hooks Unity into ASP.NET MVC through WebActivatorEx. Start runs before the application starts
 * and Shutdown runs when it stops; both use the shared container from UnityConfig.
 */
using System.Linq;
using System.Web.Mvc;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.Mvc;
using Microsoft.Web.Infrastructure.DynamicModuleHelper;

[assembly: WebActivatorEx.PreApplicationStartMethod(typeof(ManagementServer.Web.App_Start.UnityWebActivator), "Start")]
[assembly: WebActivatorEx.ApplicationShutdownMethodAttribute(typeof(ManagementServer.Web.App_Start.UnityWebActivator), "Shutdown")]

namespace ManagementServer.Web.App_Start
{
    /// <summary>Provides the bootstrapping for integrating Unity with ASP.NET MVC.</summary>
    public static class UnityWebActivator
    {
        /// <summary>Integrates Unity when the application starts.</summary>
        public static void Start() 
        {
            var container = UnityConfig.GetConfiguredContainer();
        
            // Replaces the stock attribute filter provider with Unity's, so the container builds
            // up filter attributes. First throws if the stock provider is already gone, for
            // example on a second Start call.
            FilterProviders.Providers.Remove(FilterProviders.Providers.OfType<FilterAttributeFilterProvider>().First());
            FilterProviders.Providers.Add(new UnityFilterAttributeFilterProvider(container));

            System.Web.Mvc.DependencyResolver.SetResolver(new UnityDependencyResolver(container));
        
            Microsoft.Web.Infrastructure.DynamicModuleHelper.DynamicModuleUtility.RegisterModule(typeof(UnityPerRequestHttpModule));
        }
    
        /// <summary>Disposes the Unity container when the application is shut down.</summary>
        public static void Shutdown()
        {
            var container = UnityConfig.GetConfiguredContainer();
            // Disposing the container also disposes the singleton instances it owns.
            container.Dispose();
        }
    }
}
