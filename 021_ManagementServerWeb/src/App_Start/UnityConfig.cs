/*
 * Builds the one application-wide Unity container lazily, on the first GetConfiguredContainer
 * call, and fills it with the app's registrations. These cover membership and role providers
 * created and initialized by hand, authentication and user providers, a per-request database
 * context, database settings, services, mappings and the MVC model validator factory. MVC startup
 * and Web API startup both use this same container.
 */
using System;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Web.Configuration;
using System.Web.Mvc;
using System.Web.Security;
using ManagementServer.Database.Model;
using ManagementServer.EFProviders.Security;
using ManagementServer.Service.Library.Configuration;
using ManagementServer.Web.Models.Validator;
using ManagementServer.Web.Providers;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.Mvc;

namespace ManagementServer.Web.App_Start
{
    /// <summary>
    /// Specifies the Unity configuration for the main container.
    /// </summary>
    public static class UnityConfig
    {
        #region Unity Container
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the container at most once, even under
        /// concurrent first calls. If RegisterTypes throws, every later access rethrows that same
        /// exception.
        /// </summary>
        private static readonly Lazy<IUnityContainer> Container = new Lazy<IUnityContainer>(() =>
        {
            IUnityContainer container = new UnityContainer();
            RegisterTypes(container);
            return container;
        });
        #endregion

        /// <summary>
        /// Gets the configured Unity container.
        /// </summary>
        /// <returns></returns>
        public static IUnityContainer GetConfiguredContainer()
        {
            return Container.Value;
        }

        /// <summary>Registers the type mappings with the Unity container.</summary>
        /// <param name="container">The unity container to configure.</param>
        /// <remarks>There is no need to register concrete types such as controllers or API controllers (unless you want to 
        /// change the defaults), as Unity allows resolving a concrete type even if it was not previously registered.</remarks>
        public static void RegisterTypes(IUnityContainer container)
        {
            // membership provider
            EFMembershipProvider provider = new EFMembershipProvider();

            // Ugly, but Unity can't handle the parameter
            provider.Initialize(null, new NameValueCollection());

            // The same provider instance is registered under MembershipProvider and, on the next
            // line, under its concrete type, so either type resolves to this one object.
            container.RegisterInstance<MembershipProvider>(provider, new ContainerControlledLifetimeManager());
            container.RegisterInstance(provider, new ContainerControlledLifetimeManager());

            // role provider
            EFRoleProvider roleProvider = new EFRoleProvider();

            // Ugly, but Unity can't handle the parameter
            roleProvider.Initialize(null, new NameValueCollection());

            container.RegisterInstance<RoleProvider>(roleProvider, new ContainerControlledLifetimeManager());

            container.RegisterType<IAuthenticationProvider, FormsAuthenticationProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserProvider, UserProvider>(new ContainerControlledLifetimeManager());

            int? commandTimeoutInSeconds = null;

            // A missing or non-integer DatabaseCommandTimeoutInSeconds setting leaves the timeout
            // null and uses the parameterless database constructor. For example, "60" passes 60 to
            // both the constructor and DatabaseSettings.
            bool isDatabaseCommandTimeoutInSecondsDefined =
                int.TryParse(WebConfigurationManager.AppSettings["DatabaseCommandTimeoutInSeconds"], out int databaseCommandTimeoutInSeconds);

            if (isDatabaseCommandTimeoutInSecondsDefined)
            {
                commandTimeoutInSeconds = databaseCommandTimeoutInSeconds;

                // PerRequestLifetimeManager gives one database context per HTTP request. It
                // depends on UnityPerRequestHttpModule, which UnityWebActivator.Start registers.
                container.RegisterType<ManagementServerDatabase>(
                    new PerRequestLifetimeManager(),
                    new InjectionConstructor(databaseCommandTimeoutInSeconds));
            }
            else
            {
                container.RegisterType<ManagementServerDatabase>(
                    new PerRequestLifetimeManager(),
                    new InjectionConstructor());
            }

            container.RegisterInstance(
                new DatabaseSettings
                {
                    CommandTimeoutInSeconds = commandTimeoutInSeconds,
                },
                new ContainerControlledLifetimeManager());

            container.RegisterType<AgentService>(new TransientLifetimeManager());
            container.RegisterType<JobService>(new TransientLifetimeManager());

            // configure mappings
            AutoMapperConfig.Register(container);

            container.RegisterType<IResponseProvider, ResponseProvider>(new ContainerControlledLifetimeManager());

            // MVC's resolver is set here and set again in UnityWebActivator.Start, both times to
            // this container.
            System.Web.Mvc.DependencyResolver.SetResolver(new UnityDependencyResolver(container));

            container.RegisterType<System.Web.Mvc.ModelValidator, Models.Validator.UnityModelValidator>(new TransientLifetimeManager());
            // Any data-annotations attribute without its own adapter gets a validator resolved
            // from the container. The metadata, context and attribute are passed as named
            // overrides, so UnityModelValidator's constructor parameters must carry exactly those
            // names.
            DataAnnotationsModelValidatorProvider.RegisterDefaultAdapterFactory(
                (metadata, context, attribute) =>
                    container.Resolve<System.Web.Mvc.ModelValidator>(new ParameterOverrides
                    {
                        {"metadata", metadata},
                        {"context", context},
                        {"attribute", attribute},
                    }));
        }
    }
}
