namespace ManagementServer.Service.BLL
{
    public class StatusObject
    {
        public int TotalAgents { get; set; }
        public int TotalAgentsOnline { get; set; }
        /// <summary>
        /// Past 24 hour period
        /// </summary>
        public int FailedBackupWithinLastDay { get; set; }
        /// <summary>
        /// Past 24 hour period
        /// </summary>
        public int TotalBackupCompletedLastDay { get; set; }
        /// <summary>
        /// Month to date for backup jobs completed
        /// </summary>
        public int TotalBackupCompletedMonthToDate { get; set; }

        /// <summary>
        /// Time period for alerts in number of days
        /// </summary>
        public int TimePeriodForAlertsDays { get; set; }
        public int AgentsNotSeenInAlertTimePeriod { get; set; }
        public int AgentsNotBackedUpInAlertTimePeriod { get; set; }
        public int AgentsWithFailedBackupsInAlertTimePeriod { get; set; }
        public int FailedBackupsInAlertTimePeriod { get; set; }
    }
}
