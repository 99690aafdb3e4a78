/*
 * Registers the agent's services with Microsoft dependency injection, each as a singleton. A
 * provider built from this collection hands every consumer the same backup engine wrapper, device,
 * policy, path and callback objects. The provider builds each object when it is first requested
 * and fills its constructor arguments from the other registrations.
 */
using ALVONO;
using AutoMapper;
using ManagementServer.Agent.Service.Client.Mapping;
using Microsoft.Extensions.DependencyInjection;

namespace ManagementServer.Agent.Service.Client.Services
{
    /// <summary>
    /// The agent's services: the backup engine and its wrappers, devices, policies, paths and the management
    /// service callback, each one instance. The logger is added by the caller.
    /// </summary>
    public class DefaultServiceCollection : ServiceCollection
    {
        public DefaultServiceCollection()
        {
            // AddSingleton returns the collection, so the registrations chain. No type is
            // registered twice, so the order does not change what is resolved. The mapper is built
            // by a factory lambda on first request. It takes the registered IConfiguration
            // (VirtualizationConfiguration) and IHypervisorFactory from the provider.
            this.AddSingleton<IControlFactory, ControlFactory>()
                .AddSingleton<IBackupClientService, BackupClientService>()
                .AddSingleton<IConfiguration, VirtualizationConfiguration>()
                .AddSingleton<IHypervisorFactory, HypervisorFactory>()
                .AddSingleton<IVirtualMachineFactory, VirtualMachineFactory>()
                .AddSingleton<IJobFactory, JobFactory>()
                .AddSingleton<ISettingsFactory, SettingsFactory>()
                .AddSingleton<IMapper>(provider => MapperFactory.Create(provider.GetRequiredService<IConfiguration>(), provider.GetRequiredService<IHypervisorFactory>()))
                .AddSingleton<IRawCalls, RawCalls>()
                .AddSingleton<IXspDevice, XspDevice>()
                .AddSingleton<IDeviceManager, DeviceManager>()
                .AddSingleton<IPolicyManager, PolicyManager>()
                .AddSingleton<IMonitor, Monitor>()
                .AddSingleton<ICallbackSupport, CallbackSupport>()
                .AddSingleton<IDirectoryInfoFactory, DirectoryInfoFactory>()
                .AddSingleton<IPathFinder, PathFinder>()
                .AddSingleton<AgentService.IAgentServiceCallback, AgentServiceCallback>();
        }
    }
}
