namespace ManagementServer.Service.BLL.Models.AmazonS3Compatible
{
    /// <summary>
    /// Pairs a user name with a backup directory.
    /// </summary>
    public interface IAmazonS3CompatibleUserNameBackupDirectory
    {
        string UserName { get; set; }
        string BackupDirectory { get; set; }
    }
}
