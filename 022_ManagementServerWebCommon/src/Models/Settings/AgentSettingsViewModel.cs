/*
 * Form model for agent settings: connection timeout and ping interval, two log-cleanup switches
 * with their limits, and the log read buffer size. Each int is Required and limited to 0 through
 * int.MaxValue by data annotations, so a negative value fails model validation while zero passes.
 */
using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Common.Resources;

namespace ManagementServer.Web.Common.Models.Settings
{
    public class AgentSettingsViewModel : SettingsViewModel
    {
        [Required]
        [Range(0, int.MaxValue)]
        [Display(Name = "Agent connection timeout (minutes)")]
        public int AgentConnectionTimeoutMinutes { get; set; }

        [Required]
        [Range(0, int.MaxValue)]
        [Display(Name = "Agent connection ping interval (minutes)")]
        public int AgentConnectionStatusCheckTimeIntervalMinutes { get; set; }

        [Display(Name = "Delete logs that exceed the maximum number per agent")]
        public bool EnableDeleteAgentExcessLogs { get; set; }

        /// <summary>
        /// MaximumLogNumberPerAgent and MaximumLogAgeInDays have no Display name, so their labels
        /// fall back to the property names.
        /// </summary>
        [Required]
        [Range(0, int.MaxValue)]
        public int MaximumLogNumberPerAgent { get; set; }

        [Display(Name = "Delete logs that exceed the maximum number of days")]
        public bool EnableDeleteOldLogs { get; set; }

        [Required]
        [Range(0, int.MaxValue)]
        public int MaximumLogAgeInDays { get; set; }

        [Required]
        [Range(0, int.MaxValue)]
        [Display(Name = "The size of the buffer to use when reading job log data streams (bytes)")]
        public int LogReadBufferSizeInBytes { get; set; }

        public bool IsSQLiteDatabaseProvider { get; set; }

        public AgentSettingsViewModel()
        {
        }
    }
}
