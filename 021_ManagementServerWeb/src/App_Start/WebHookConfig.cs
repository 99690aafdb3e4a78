using System.Web.Http;
using Microsoft.AspNet.WebHooks;
using Microsoft.AspNet.WebHooks.Config;
using Microsoft.Practices.Unity;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.WebHook;

namespace ManagementServer.Web.App_Start
{
    public class WebHookConfig
    {
        /// <summary>
        /// Configure WebHook custom receiver classes - receiver and handler
        /// </summary>
        /// <param name="config"></param>
        internal static void Register(HttpConfiguration config, IUnityContainer container)
        {
            // We need to register custom receiver classes through unity container since dependency on other classes
            // will be resolved by the container itself.
            ApplicationSettingsRepository applicationSettingsRepository = container.Resolve<ApplicationSettingsRepository>();
            bool enableWebHookReceiver = applicationSettingsRepository.GetEnableWebHookReceiver();
            if (enableWebHookReceiver)
            {
                string secretKey = applicationSettingsRepository.GetWebHookReceiverSecretKey();

                InjectionFactory webHookReceiverHandlerConstructorInjectionFactory = new InjectionFactory(c =>
                {
                    CloudStorageAccountRepository cloudStorageAccountRepository = c.Resolve<CloudStorageAccountRepository>();
                    CloudStorageAccountService cloudStorageAccountService = c.Resolve<CloudStorageAccountService>();
                    return new WebHookHandler("webhook", cloudStorageAccountRepository, cloudStorageAccountService);
                });

                container.RegisterType<IWebHookHandler, WebHookHandler>(
                    "WebHookHandler",
                    new PerRequestLifetimeManager(),
                    webHookReceiverHandlerConstructorInjectionFactory);

                IWebHookReceiver receiver = new WebHookReceiver("webhook");

                container.RegisterInstance(
                    "WebHookReceiver",
                    receiver,
                    new ContainerControlledLifetimeManager());

                SettingsDictionary settings = new SettingsDictionary
                {
                    // Since two secret keys cannot have the same value for our accounts, we must set different secret keys for each receiver instance.
                    {"MS_WebHookReceiverSecret_webhook", secretKey},
                    {"WebHookDisableHttpsCheck", "false"}
                };
                container.RegisterInstance(settings, new ContainerControlledLifetimeManager());

                config.InitializeReceiveCustomWebHooks();
            }
        }


    }
}
