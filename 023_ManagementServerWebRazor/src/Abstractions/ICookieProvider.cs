/*
 * Declares a settable collection of cookie name-value pairs together with a host name.
 */
using System.Collections.Generic;

namespace ManagementServer.Web.Razor.Abstractions
{
    public interface ICookieProvider
    {
        IEnumerable<KeyValuePair<string, string>> Cookies { get; set; }
        string Host { get; set; }
    }
}
