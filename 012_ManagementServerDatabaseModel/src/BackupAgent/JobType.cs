namespace ManagementServer.Database.Model.BackupAgent
{
    /// <summary>
    /// The job types a backup agent reports in job_history.JobType, seeded into job_types. The
    /// values are those of the agent service contract's JobType, where 4 is named DisasterRecovery.
    /// </summary>
    public enum JobType : byte
    {
        Backup = 0,
        Restore = 1,
        Copy = 2,
        Import = 3,
        ImageBackup = 4,
        VirtualMachineFileLevelBackup = 5,
        VirtualMachineReplicationBackup = 6,
        VirtualMachineFileLevelRestore = 7,
    }
}
