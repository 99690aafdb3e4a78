/*
 * Integer codes for what a job selects: file system, disks and partitions, or one of two virtual
 * machine modes.
 */
namespace ManagementServer.Common
{
    public class SelectionType
    {
        public const int FileSystem = 0;
        public const int DiskAndPartition = 1;
        public const int VirtualMachineSingleFileRestorableBackup = 2;
        public const int VirtualMachineReplication = 3;
    }
}
