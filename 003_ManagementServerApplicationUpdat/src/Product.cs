/*
 * Describes the installed product sent in the update query; Type is fixed and internal, so callers
 * cannot change it.
 */
using System;

namespace ManagementServer.ApplicationUpdateServerClient
{
    public class Product
    {
        internal string Type { get; } = "ManagementServer";

        public string CompanyName { get; set; }
        public string Name { get; set; }
        public Version Version { get; set; }
    }
}
