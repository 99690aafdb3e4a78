/*
 * Registers options for the HTTPS-to-HTTP redirect middleware and adds it, or the
 * must-change-password middleware, to the request pipeline. The Add method configures options at
 * service registration, and the Use methods insert the middleware at the point where they are
 * called, so their place among other Use calls sets the order requests pass through.
 */
using System;
using ManagementServer.Web.Middleware;
using ManagementServer.Web.Modules;
using static ManagementServer.Web.Modules.RedirectHttpsToHttpMiddleware;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace ManagementServer.Web.Extensions
{
    public static class ApplicationBuilderExtensions
    {
        public static IServiceCollection AddRedirectHttpsToHttpMiddleware(this IServiceCollection service, Action<RedirectHttpsToHttpMiddlewareOptions> options = null)
        {
            // A null callback becomes a no-op, so Configure is never handed null and every option
            // keeps its default.
            options = options ?? (opts  => { });
            service.Configure(options);
            return service;
        }

        public static IApplicationBuilder UseRedirectHttpsToHttpMiddleware(this IApplicationBuilder builder)
        {
            return builder.UseMiddleware<RedirectHttpsToHttpMiddleware>();
        }

        public static IApplicationBuilder UseMustChangePassword(this IApplicationBuilder builder)
        {
            return builder.UseMiddleware<MustChangePasswordMiddleware>();
        }
    }
}
