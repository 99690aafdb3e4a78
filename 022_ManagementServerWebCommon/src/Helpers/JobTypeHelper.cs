using ManagementServer.Service.BLL;
using System;

namespace ManagementServer.Web.Common.Helpers
{
    public class JobTypeHelper
    {
        /// <summary>
        /// Uses fixed numbers rather than the JobType enum used in GetJobTypeTextForLogs, so the
        /// two mappings can differ. For example, 2 is "Copy" here. Numbers above 7 give "Unknown".
        /// </summary>
        public static string GetJobHistoryJobTypeText(int jobType)
        {
            switch (jobType)
            {
                case 0: return "Backup";
                case 1: return "Restore";
                case 2: return "Copy";
                case 3: return "Import";
                case 4: return "Image Backup";
                case 5: return "Virtual Machine File Level Backup";
                case 6: return "Virtual Machine Replication Backup";
                case 7: return "Virtual Machine File Level Restore";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Covers more job types than the history list, such as Verify and Groom, and names the
        /// virtual machine types differently.
        /// </summary>
        internal static string GetJobTypeTextForLogs(byte jobType)
        {
            switch (jobType)
            {
                case (byte)JobType.Unspecified: return "Unspecified";
                case (byte)JobType.Backup: return "Backup";
                case (byte)JobType.Verify: return "Verify";
                case (byte)JobType.Restore: return "Restore";
                case (byte)JobType.Import: return "Import";
                case (byte)JobType.Copy: return "Copy";
                case (byte)JobType.ImageBackup: return "Image Backup";
                case (byte)JobType.Groom: return "Groom";
                case (byte)JobType.ImageRestore: return "Image Restore";
                case (byte)JobType.VSphereReplicationBackup: return "Virtual Machine Replication";
                case (byte)JobType.VSphereLevelBackup: return "Virtual Machine Single File Restorable Backup";
                case (byte)JobType.SingleFileRestore: return "Virtual Machine Single File Restore";
                default: return "Unknown";
            }
        }
    }
}
