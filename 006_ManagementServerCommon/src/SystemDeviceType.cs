/*
 * Drive kind labels as static readonly strings, which unlike const values cannot appear in switch
 * case labels or attribute arguments.
 */
namespace ManagementServer.Common
{
    public class SystemDeviceType
    {
        //device types 
        public static readonly string LocalDisk = "Local Disk";
        public static readonly string NetworkDrive = "Network Drive";
        public static readonly string RemovableDisk = "Removable Disk";
        public static readonly string CDDrive = "CD Drive";
    }
}
