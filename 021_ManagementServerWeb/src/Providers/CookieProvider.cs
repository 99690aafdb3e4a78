/*
 * Holds a set of cookie name/value pairs and a host name, set and read by other code.
 */
using System.Collections.Generic;
using ManagementServer.Web.Razor.Abstractions;

namespace ManagementServer.Web.Providers
{
    public class CookieProvider : ICookieProvider
    {
        public IEnumerable<KeyValuePair<string, string>>? Cookies { get; set; }

        public string? Host { get; set; }
    }
}
