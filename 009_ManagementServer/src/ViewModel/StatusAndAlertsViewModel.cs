/*
 * Turns a StatusObject into lists of label and value rows for two summary tables, one for current
 * status and one for alerts. Each method builds a new list on every call from the passed object
 * alone and never reads the instance's own Description or Result, so any instance can act as the
 * factory. Counts use the invariant culture, so their text does not depend on the machine's
 * regional settings.
 */
using System.Collections.Generic;
using System.Globalization;
using ManagementServer.ManagementService;

namespace ManagementServer.ViewModel
{
    public class StatusAndAlertsViewModel
    {
        public string Description { get; set; }
        public string Result { get; set; }

        /// <summary>
        /// Returns five rows in a fixed order. A null status throws as soon as its first property
        /// is read.
        /// </summary>
        public List<StatusAndAlertsViewModel> GetCurrentStatusViewModel(StatusObject status)
        {
            return new List<StatusAndAlertsViewModel>
                {
                    new StatusAndAlertsViewModel{Description="Total Agents", Result=status.TotalAgents.ToString(CultureInfo.InvariantCulture)},
                    new StatusAndAlertsViewModel{Description="Total Agents Online", Result=status.TotalAgentsOnline.ToString(CultureInfo.InvariantCulture)},
                    new StatusAndAlertsViewModel{Description="Failed backups within the last 24 hours", Result=status.FailedBackupWithinLastDay.ToString(CultureInfo.InvariantCulture)},
                    new StatusAndAlertsViewModel{Description="Total backups completed in the last 24 hours", Result=status.TotalBackupCompletedLastDay.ToString(CultureInfo.InvariantCulture)},
                    new StatusAndAlertsViewModel{Description="Total backups completed this month to date", Result=status.TotalBackupCompletedMonthToDate.ToString(CultureInfo.InvariantCulture)}, 
                };
        }

        /// <summary>
        /// Also returns five rows in a fixed order. The first row gives the length of the alert
        /// window that the later counts are measured over.
        /// </summary>
        public List<StatusAndAlertsViewModel> GetAlertsViewModel(StatusObject status)
        {
            return new List<StatusAndAlertsViewModel>
                {
                    new StatusAndAlertsViewModel{Description="Time period for alerts", Result= status.TimePeriodForAlertsDays + " days"},
                    new StatusAndAlertsViewModel{Description="Agents not seen in time period", Result=status.AgentsNotSeenInAlertTimePeriod.ToString(CultureInfo.InvariantCulture)},
                    new StatusAndAlertsViewModel{Description="Agents without backups in time period", Result=status.AgentsNotBackedUpInAlertTimePeriod.ToString(CultureInfo.InvariantCulture)},
                    new StatusAndAlertsViewModel{Description="Agents with failed backups in time period", Result=status.AgentsWithFailedBackupsInAlertTimePeriod.ToString(CultureInfo.InvariantCulture)},
                    new StatusAndAlertsViewModel{Description="Failed backups in time period", Result=status.FailedBackupsInAlertTimePeriod.ToString(CultureInfo.InvariantCulture)},
                };
        }
    }
}
