using System.Dynamic;
using System.Runtime.Remoting.Proxies;
using Castle.DynamicProxy;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;

namespace ManagementServer.Web.Hubs
{
    /// <summary>
    /// Hub extensions for implementing strongly typed SignalR hubs with Castle.
    /// </summary>
    public static class HubExtensions
    {
        /// <summary>
        /// One generator is shared so proxy types are built once and then reused.
        /// </summary>
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        /// <summary>
        /// Wraps a SignalR client proxy in an interface proxy of type T, and StrongClientProxy
        /// handles the calls made on it.
        /// </summary>
        public static T AsStrongHub<T>(this IClientProxy source)
        {
            return (T)Generator.CreateInterfaceProxyWithoutTarget(typeof(T), new StrongClientProxy(source));
        }
    }
}
