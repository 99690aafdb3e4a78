namespace ALVONO
{
    /// <summary>
    /// Represents a Single-File-Restorable backup job. These jobs return an instance of
    /// HistoryItem. The backup client settings file is restorable from the last file within the output path.
    /// Access through
    ///   - VMwareVirtualMachine.CreateVMwareSFRBackupJob.
    /// </summary>
    public class VMwareSFRB : SFRB, IVMwareSingleFileRestorableBackupJob
    {
        /// <summary>
        /// The minimum number of generations to keep.
        /// </summary>
        public const int DefaultMinimumGenerationsKept = 1;

        /// <summary>
        /// The maximum number of generations to keep.
        /// </summary>
        public const int DefaultMaximumGenerationsKept = 60;

        /// <summary>
        /// The default number of generations to keep.
        /// </summary>
        public const int DefaultGenerationsKept = 10;

        /// <summary>
        /// The minimum number of days to keep.
        /// </summary>
        public const int DefaultMinimumDaysKept = 1;

        /// <summary>
        /// The maximum number of days to keep.
        /// </summary>
        public const int DefaultMaximumDaysKept = 60;

        /// <summary>
        /// The default number of days to keep
        /// </summary>
        public const int DefaultDaysKept = 10;

        /// <summary>
        /// Instantiates an instance of the VMwareSFRB.
        /// </summary>
        /// <param name="engineFactory">An instance of IControlFactory.</param>
        /// <param name="settings">The backup client settings for the job.</param>
        public VMwareSFRB(IControlFactory engineFactory, BackupClientEngineControlLib.ISettings settings) : base(engineFactory, settings)
        {
            // The VMware single-file-restorable job uses the same 1 to 60 retention bounds and
            // defaults of 10 as the Hyper-V variant.
            MinimumGenerationsKept = DefaultMinimumGenerationsKept;
            MaximumGenerationsKept = DefaultMaximumGenerationsKept;
            GenerationsKept = DefaultGenerationsKept;

            MinimumDaysKept = DefaultMinimumDaysKept;
            MaximumDaysKept = DefaultMaximumDaysKept;
            DaysKept = DefaultDaysKept;

            // Unlike the Hyper-V variant, this job accepts incremental and differential backups as
            // well as full ones.
            AcceptedBackupModes = new[] { BackupModeEnum.Full, BackupModeEnum.Incremental, BackupModeEnum.Differential };
        }
    }
}
