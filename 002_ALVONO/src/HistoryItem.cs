using BackupClientEngineControlLib;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ALVONO.Exceptions;

namespace ALVONO
{
    /// <summary>
    /// Defines properties about a backup job. Use HistoryItem to determine what backup files, if any,
    /// are available for the restore process if a restore is pending. Access through  
    /// HyperVisor.GetHistory() / VMBackupJob.GetHistory() / PhysicalMachineBackupJob.GetHistory()
    /// / VMwareVirtualMachineBackupJob.GetHistory() / ActiveDirectoryBackupJob.GetHistory() /
    /// VMwareSFRB.GetHistory() / HyperVSFRB.GetHistory() / MSSQLVirtualMachineBackupJob.GetHistory()
    /// / MSExchangeVirtualMachineBackupJob.GetHistory()
    /// </summary>
    public class HistoryItem
    {
        readonly IControlFactory engineFactory;

        /// <summary>
        /// Constructs an instance of the HistoryItem class.
        /// </summary>
        /// <param name="engineFactory">An instance of IControlFactory</param>
        public HistoryItem(IControlFactory engineFactory)
        {
            this.engineFactory = engineFactory;
        }

        /// <summary>
        /// The associated job for the history.
        /// </summary>
        public Job Job { get; set; }
        /// <summary>
        /// The backup settings.xml file associated with the backup job.
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// The ID that is used by the SdsReader engine object.
        /// </summary>
        public string DataId { get; set; }

        /// <summary>
        /// The start time of the job in localized time.
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// The end time of the job in localized time.
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// The end time of the job in non-localized time.
        /// </summary>
        public DateTime EndTimeEx { get; set; }

        /// <summary>
        /// One of the statuses of Job.StatusSummaryEnum.
        /// </summary>
        public Job.StatusSummaryEnum Status { get; set; }
        /// <summary>
        /// The number of errors in the job.
        /// </summary>
        public int ErrorCount { get; set; }
        /// <summary>
        /// The number of warnings in the job.
        /// </summary>
        public int WarningCount { get; set; }
        /// <summary>
        /// The number of informational messages in the job.
        /// </summary>
        public int InformationCount { get; set; }
        /// <summary>
        /// One of the output types as Job.JobTypeEnum.
        /// </summary>
        public Job.JobTypeEnum Type { get; set; }

        /// <summary>
        /// Boolean true if the backup job is restorable (was successful) else false.
        /// </summary>
        public bool IsRestorable { get; set; }

        /// <summary>
        /// Returns true if mounted.
        /// </summary>
        public bool IsMounted { get { return GetMounts().Count > 0; } }

        /// <summary>
        /// The backup number that backs up spare and other bare-metal backup removable media
        /// sources that cannot otherwise be copied to a file path.
        /// 
        /// Note: Only populated if PopulateForRestore() has been called.
        /// </summary>
        public string RestoreBackupId { get; set; }
        /// <summary>
        /// The name of the machine that will be restored to as interpreted from the backup path.
        /// 
        /// Note: Only populated if PopulateForRestore() has been called.
        /// </summary>
        public string RestoreMachineName { get; set; }
        /// <summary>
        /// The path that was backed-up.
        /// 
        /// Note: Only populated if PopulateForRestore() has been called.
        /// </summary>
        public string RestoreDestinationPath { get; set; }

        /// <summary>
        /// Returns a list with all the mounts of this backup job. There may be none, one or more mounts.
        /// </summary>
        public List<string> GetMounts()
        {
            // Every link from Job down to the hypervisor configuration is checked up front, so a
            // missing object surfaces as an AlvonoException with a specific message rather than a
            // NullReferenceException that the generic catch below would wrap as a mount error.
            AlvonoException.PreconditionNotNull(Job.Machine, Strings.MachineNullError);
            AlvonoException.PreconditionNotNull(Job.Machine.HyperVisor, Strings.HyperVisorNullError);
            AlvonoException.PreconditionNotNull(Job.Machine.HyperVisor.Configuration, Strings.ConfigurationNullError);
            AlvonoException.PreconditionNotNull(engineFactory, Strings.EngineNullError);
            // DataId is the key passed to the engine's mount query, so an empty value is rejected
            // before any COM object is created.
            AlvonoException.PreconditionNotEmpty(DataId, Strings.DataIdEmptyError);

            var mounts = new List<string>();

            try
            {
                string accessMountPath;
                int mountStatus;
                // A fresh engine control object is created per call, and none is cached on the
                // instance.
                var accessIntf = engineFactory.Create();
                accessIntf.alvono_GetMountStatus(DataId, out mountStatus, out accessMountPath);
                // The engine reports mounts as one string of drive letters separated by colons.
                // For example "E:F:" splits into "E", "F" and "", and the loop below turns that
                // into "E:" and "F:".
                var paths = accessMountPath.Split(':');

                foreach (var path in paths)
                {
                    // Empty segments from a trailing or doubled colon are skipped, so an empty
                    // mount string gives an empty list and IsMounted is false.
                    if (!string.IsNullOrEmpty(path))
                    {
                        mounts.Add(string.Format("{0}:", path));
                    }
                }
            }
            catch (COMException exception)
            {
                // HandleComException always throws except when the code maps to Success, in which
                // case the list built so far is returned.
                Support.HandleComException(exception);
            }
            catch (Exception exception)
            {
                // Any other failure, including a null path returned by the engine, is wrapped as a
                // mount error with the original as the inner exception.
                throw new AlvonoException(Strings.MountError, exception);
            }

            return mounts;
        }

        /// <summary>
        /// Populates the RestoreBackupId, RestoreMachineName and RestoreDestinationPath fields in
        /// preparation for the restore process.
        /// </summary>
        public void PopulateForRestore()
        {
            try
            {
                string rawFullPath;
                var accessIntf = engineFactory.Create();
                // The stored machine path is looked up by the job ID, not by this item's ID or
                // DataId.
                accessIntf.alvono_GetStoredMachinePath(Job.ID, out rawFullPath, 0);

                // The first and last backslashes bound the destination path, and everything after
                // the last one is the machine name. For example "C:\Backups\Host1\VM7" gives
                // RestoreDestinationPath "Backups\Host1" and RestoreMachineName "VM7".
                var driveSpecPos = rawFullPath.IndexOf(@"\", StringComparison.Ordinal);
                var driveSpecEndPos = rawFullPath.LastIndexOf(@"\", StringComparison.Ordinal);

                // When the path has no backslash at all, both restore properties keep their
                // previous values.
                if (driveSpecPos == -1)
                    return;

                // When there is only one backslash, as in "C:\VM7", no destination path is set and
                // only the machine name "VM7" is taken.
                if (driveSpecPos < driveSpecEndPos)
                {
                    driveSpecPos++;

                    RestoreDestinationPath = rawFullPath.Substring(driveSpecPos, driveSpecEndPos - driveSpecPos);
                }

                RestoreMachineName = rawFullPath.Substring(driveSpecEndPos + 1);
            }
            catch (COMException exception)
            {
                // A COM error with a Success code falls through, leaving whichever restore
                // properties were already assigned.
                Support.HandleComException(exception);
            }
            catch (Exception exception)
            {
                throw new AlvonoException(Strings.RestoreError, exception);
            }
        }
    }
}
