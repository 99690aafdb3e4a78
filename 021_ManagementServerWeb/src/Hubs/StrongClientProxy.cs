/*
 * Castle DynamicProxy interceptor that turns each call on a typed client interface into a SignalR
 * send on an IClientProxy. The method name, with its first letter lowered, becomes the client
 * method name, and the call's arguments become the payload.
 */
using System;
using System.Threading;
using Castle.DynamicProxy;
using Microsoft.AspNetCore.SignalR;

namespace ManagementServer.Web.Hubs
{
    /// <summary>
    ///     Based on <see href="https://stackoverflow.com/a/45316881/19942" />.
    /// </summary>
    /// <seealso cref="IInterceptor" />
    public class StrongClientProxy : IInterceptor
    {
        private readonly IClientProxy source;

        public StrongClientProxy(IClientProxy source)
        {
            this.source = source;
        }

        public void Intercept(IInvocation invocation)
        {
            // For example, a call to UpdateAgents is sent as updateAgents.
            var method = FirstCharacterLower(invocation.Method.Name);

            // Wait blocks the calling thread until the send completes, and a failed send surfaces
            // as an AggregateException; no return value is set on the invocation.
            source.SendCoreAsync(method, invocation.Arguments, CancellationToken.None).Wait();
        }

        private static string FirstCharacterLower(string text)
        {
            return text.Substring(0, 1).ToLower() + text.Substring(1);
        }
    }
}
