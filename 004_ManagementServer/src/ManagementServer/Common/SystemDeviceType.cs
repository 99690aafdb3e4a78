/*
 * Display strings for the kinds of local system device; static readonly, so they are read at run
 * time.
 */
namespace ManagementServer.Common
{
    public class SystemDeviceType
    {
        public static readonly string LocalDisk = "Local Disk";
        public static readonly string NetworkDrive = "Network Drive";
        public static readonly string RemovableDisk = "Removable Disk";
        public static readonly string CDDrive = "CD Drive";
    }
}
