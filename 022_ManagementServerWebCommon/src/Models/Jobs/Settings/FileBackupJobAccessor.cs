/*
 * Mutable holder for one FileBackupJob, exposed through IFileBackupJobAccessor. The property stays
 * null until a caller assigns it.
 */
namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class FileBackupJobAccessor : IFileBackupJobAccessor
    {
        #region Constructors

        public FileBackupJobAccessor()
        {
        }

        #endregion Constructors

        #region Public Properties

        public FileBackupJob FileBackupJob { get; set; }

        #endregion Public Properties
    }
}
