namespace ALVONO
{
    /// <summary>
    /// Represents a Single-File-Restorable backup job. These jobs return an instance of
    /// HistoryItem. The backup client settings file is restorable from the last file within the output path.
    /// Access through
    ///   - HyperVirtualMachine.CreateHyperVSFRBackupJob.
    /// </summary>
    public class HyperVSFRB : SFRB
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
        /// Instantiates an instance of the HyperVSFRB.
        /// </summary>
        /// <param name="engineFactory">An instance of IControlFactory.</param>
        /// <param name="settings">The backup client settings for this job.</param>
        public HyperVSFRB(IControlFactory engineFactory, BackupClientEngineControlLib.ISettings settings) : base(engineFactory, settings)
        {
            // These SFRB bounds are fixed at 1 to 60 for both generations and days, with 10 of
            // each as the starting value.
            MinimumGenerationsKept = DefaultMinimumGenerationsKept;
            MaximumGenerationsKept = DefaultMaximumGenerationsKept;
            GenerationsKept = DefaultGenerationsKept;

            // Days kept share the same 1 to 60 range and default of 10 as generations.
            MinimumDaysKept = DefaultMinimumDaysKept;
            MaximumDaysKept = DefaultMaximumDaysKept;
            DaysKept = DefaultDaysKept;

            // Hyper-V single-file-restorable jobs accept only full backups, while the VMware
            // variant also allows incremental and differential.
            AcceptedBackupModes = new[] { BackupModeEnum.Full };
        }
    }
}
