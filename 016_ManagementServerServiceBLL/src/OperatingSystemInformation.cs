/*
 * Plain data holder for operating system details: platform, name, edition, service pack,
 * architecture and version, with a nullable ProductType that may be left unset.
 */
using System;
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL
{
    public class OperatingSystemInformation
    {
        public int PlatformId { get; set; }
        public string Name { get; set; }
        public string Edition { get; set; }
        public string ServicePack { get; set; }
        public int Architecture { get; set; }
        public string Version { get; set; }
        public Nullable<int> ProductType { get; set; }
    }
}
