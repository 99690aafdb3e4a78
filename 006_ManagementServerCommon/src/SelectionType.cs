namespace ManagementServer.Common
{
    /// <summary>
    /// WARNING - changes these constants may break Portals
    /// </summary>
    public class SelectionType
    {
        public const int FileSystem = 0;
        public const int DiskAndPartition = 1;
        public const int VirtualMachineSingleFileRestorableBackup = 2;
        public const int VirtualMachineReplication = 3;
    }
}
