/*
 * Maps each job model type to the readable job type label shown for it. Lookups use exact Type
 * equality, so a subclass of a listed job type finds no entry unless it is added itself.
 */
using System;
using System.Collections.Generic;

using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Razor.Mapping
{
    public class OdataTypeToJobTypeMap : Dictionary<Type, string>
    {
        public OdataTypeToJobTypeMap()
        {
            // Each entry must use a distinct type, because Dictionary.Add throws ArgumentException
            // on a duplicate key while the map is being constructed.
            Add(typeof(BackupImportJob), "Backup Import");
            Add(typeof(BackupRetentionJob), "Backup Retention");
            Add(typeof(BackupVerifyJob), "Backup Verify");
            Add(typeof(FileBackupJob), "File Backup");
            Add(typeof(FileCopyJob), "File Copy");
            Add(typeof(FileRestoreJob), "File Restore");
            Add(typeof(HyperVVirtualMachineFileLevelBackupJob), "Hyper-V Virtual Machine File Level Backup");
            Add(typeof(HyperVVirtualMachineReplicationBackupJob), "Hyper-V Virtual Machine Replication");
            Add(typeof(ImageBackupJob), "Image Backup");
            Add(typeof(ImageRestoreJob), "Image Restore");
            Add(typeof(VirtualMachineFileLevelBackupJob), "Virtual Machine File-Level Backup");
            Add(typeof(VirtualMachineFileLevelRestoreJob), "Virtual Machine File-Level Restore");
            Add(typeof(VirtualMachineReplicationBackupJob), "Virtual Machine Replication");
            Add(typeof(VMwareVirtualMachineFileLevelBackupJob), "VMware Virtual Machine File Level Backup");
            Add(typeof(VMwareVirtualMachineReplicationBackupJob), "VMware Virtual Machine Replication");
        }
    }
}
