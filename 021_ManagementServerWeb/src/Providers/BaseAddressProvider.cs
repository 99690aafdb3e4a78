/*
 * Captures the application's path base and absolute base URI from an incoming request and builds
 * paths and URIs from them. SetBaseAddressFromRequest must run before ToAbsoluteUri, which
 * dereferences BaseAddress.
 */
using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using ManagementServer.Web.Razor.Abstractions;

namespace ManagementServer.Web.Providers
{
    public class BaseAddressProvider : IBaseAddressProvider
    {
        public string? BasePath { get; set; }

        public Uri? BaseAddress { get; set; }

        public Uri SetBaseAddressFromRequest(HttpRequest httpRequest)
        {
            // ManagementServer hosted in a virtual directory
            BasePath = httpRequest.PathBase + "/";
            // PathBase "/ms" gives BasePath "/ms/" and an absolute URI ending in "/ms/". The
            // trailing slash makes new Uri(base, relative) append the relative part instead of
            // replacing the last segment.
            BaseAddress = new Uri(UriHelper.BuildAbsolute(httpRequest.Scheme, httpRequest.Host, httpRequest.PathBase, "/"));
            return BaseAddress;
        }

        public Uri ToAbsoluteUri(string relativeUri)
        {
            return new Uri(BaseAddress!, relativeUri);
        }

        public string ToBaseRelativePath(string relativePath)
        {
            // Plain concatenation: a relativePath that starts with "/" produces a double slash
            // after BasePath.
            return BasePath + relativePath;
        }
    }
}
