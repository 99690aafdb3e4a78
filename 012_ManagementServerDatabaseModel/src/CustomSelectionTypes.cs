namespace ManagementServer.Database.Model
{
    /// <summary>
    /// What the paths of a custom selection name: files and folders, or disks and partitions of an
    /// image backup (the updater seeds image selections with type 1).
    /// </summary>
    public enum CustomSelectionTypes : byte
    {
        FileList = 0,
        ImageList = 1,
    }
}
