/*
 * Turns numeric job type codes into display names. The job history mapping uses fixed numbers 0 to
 * 7. The log mapping compares against JobLogType values cast to byte. Any number that matches no
 * case gives "Unknown" in both.
 */
using ManagementServer.Web.Common.Models.Jobs;
using System;

namespace ManagementServer.Web.Common.Helpers
{
    public class JobTypeHelper
    {
        /// <summary>
        /// Uses fixed numbers rather than the JobLogType enum used in GetJobTypeTextForLogs, so the
        /// two mappings can differ. For example, 2 is "Copy" here. Numbers above 7 give "Unknown".
        /// </summary>
        public static string GetJobHistoryJobTypeText(int jobType)
        {
            // Negative numbers also fall to "Unknown".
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
        /// Internal to this assembly. It covers log-only types such as Verify, Groom and Image
        /// Restore that the history mapping has no names for, and every JobLogType value must fit
        /// in a byte.
        /// </summary>
        internal static string GetJobTypeTextForLogs(byte jobType)
        {
            switch (jobType)
            {
                case (byte)JobLogType.Unspecified: return "Unspecified";
                case (byte)JobLogType.Backup: return "Backup";
                case (byte)JobLogType.Verify: return "Verify";
                case (byte)JobLogType.Restore: return "Restore";
                case (byte)JobLogType.Import: return "Import";
                case (byte)JobLogType.Copy: return "Copy";
                case (byte)JobLogType.ImageBackup: return "Image Backup";
                case (byte)JobLogType.Groom: return "Groom";
                case (byte)JobLogType.ImageRestore: return "Image Restore";
                case (byte)JobLogType.VirtualMachineReplication: return "Virtual Machine Replication";
                case (byte)JobLogType.VirtualMachineSingleFileRestorableBackup: return "Virtual Machine Single File Restorable Backup";
                case (byte)JobLogType.VirtualMachineSingleFileRestore: return "Virtual Machine Single File Restore";
                default: return "Unknown";
            }
        }
    }
}
