/*
 * Registers three OData type-mapping classes as singletons, so the whole application shares one
 * instance of each, and it must run during service setup before anything resolves them.
 */
using ManagementServer.Web.Razor.Mapping;
using Microsoft.Extensions.DependencyInjection;

namespace ManagementServer.Web.Razor.Extensions
{
    public static class ServiceCollectionExtensions
    {
        public static void AddCustomRazorComponents(this IServiceCollection serviceCollection)
        {
            serviceCollection.AddSingleton<OdataTypeToJobTypeMap>();
            serviceCollection.AddSingleton<OdataTypeToStorageServerTypeMap>();
            serviceCollection.AddSingleton<OdataTypeToCloudStorageAccountTypeMap>();
        }
    }
}
