namespace ManagementServer.Views.Wizards
{
    /// <summary>
    /// Picks which file-browser rules a wizard uses; each mode limits which objects can be
    /// selected.
    /// </summary>
    public enum BrowserTypes
    {
        /// <summary>
        /// Used by copy job wizard
        /// </summary>
        FileSystemObjects,
        /// <summary>
        /// Backup sources have different restrictions (E.g., no mapped drives)
        /// </summary>
        BackupSourceObjects,
        /// <summary>
        /// Backup destinations have different restrictions (E.g., no root volumes)
        /// </summary>
        BackupDestinationObjects,
        /// <summary>
        /// Restore browser uses restore specific string helpers setting BackupSetID
        /// </summary>
        RestoreObjects,
        /// <summary>
        /// For base image restore job
        /// </summary> 
        BaseImageObjects,

        /// <summary>
        /// For create new backup which includes disk and partition
        /// </summary>
        DiskAndPartitionBackupSourceObjects
    }
}
