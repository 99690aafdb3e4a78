/*
 * Declares a holder of a base path and base address that can set the address from an HttpRequest
 * and resolve relative paths and URIs against it.
 */
using Microsoft.AspNetCore.Http;
using System;

namespace ManagementServer.Web.Razor.Abstractions
{
    public interface IBaseAddressProvider
    {
        string BasePath { get; set; }
        Uri BaseAddress { get; set; }
        Uri SetBaseAddressFromRequest(HttpRequest httpRequest);
        string ToBaseRelativePath(string relativePath);
        Uri ToAbsoluteUri(string relativeUri);
    }
}
