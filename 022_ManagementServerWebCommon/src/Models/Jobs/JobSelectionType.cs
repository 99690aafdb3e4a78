/*
 * Lists the kinds of item a job can select.
 */
namespace ManagementServer.Web.Common.Models.Jobs
{
    public enum JobSelectionType
    {
        FileSystem,
        DiskAndPartition,
        VirtualMachineSingleFileRestorableBackup,
        VirtualMachineReplication
    }
}
