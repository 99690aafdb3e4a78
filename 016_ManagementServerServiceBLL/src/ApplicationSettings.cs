/*
 * Settings for log cleanup, auto-refresh, agent connection checks, email delivery and the hub URL.
 * Validate checks only the log, refresh and agent connection numbers, so email fields pass through
 * unchecked. Equals compares every property by value, so two separately built instances with
 * identical values count as equal.
 */
using ManagementServer.Database.Model.Localization;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// HasSelfValidation makes Enterprise Library call the SelfValidation method whenever an
    /// instance is validated.
    /// </summary>
    [HasSelfValidation]
    public class ApplicationSettings : IEmailServerSettings
    {
        public bool EnableDeleteAgentExcessLogs { get; set; }

        public bool EnableDeleteOldLogs { get; set; }

        public int MaximumLogNumberPerAgent { get; set; }

        public int MaximumLogAgeInDays { get; set; }

        public bool EnableAutoRefresh { get; set; }

        public int AutoRefreshIntervalMinutes { get; set; }

        public int AgentConnectionStatusCheckTimeIntervalMinutes { get; set; }

        public int AgentConnectionTimeoutMinutes { get; set; }

        public string EmailServerTypeName { get; set; }

        public string EmailSenderName { get; set; }

        public string EmailSenderAddress { get; set; }

        public string EmailServerAddress { get; set; }

        public int EmailServerPort { get; set; }

        public bool EmailServerUseSsl { get; set; }

        public bool EmailServerRequiresAuthentication { get; set; }

        public string EmailServerUserName { get; set; }

        /// <summary>
        /// Held as a plain string and included in Equals like every other property.
        /// </summary>
        public string EmailServerPassword { get; set; }

        public int EmailServerRetryCount { get; set; }

        public int EmailServerTimeoutIntervalInSeconds { get; set; }

        public string HubConnectionUrl { get; set; }

        /// <summary>
        /// Every check runs with no early return, so one call can add several results. The log
        /// limits and the refresh interval are checked only when their switch is on; the two agent
        /// connection values are always checked.
        /// </summary>
        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            // With cleanup off, a limit of 0 passes; with cleanup on, 0 or a negative count fails
            // and 1 passes.
            if (this.EnableDeleteAgentExcessLogs && this.MaximumLogNumberPerAgent <= 0)
            {
                results.AddResult(new ValidationResult(LocalizedText.MaximumLogNumberPerAgentInvalid, typeof(ApplicationSettings), "MaximumLogNumberPerAgent", "MaximumLogNumberPerAgentInvalid", null));
            }

            if (this.EnableDeleteOldLogs && this.MaximumLogAgeInDays <= 0)
            {
                results.AddResult(new ValidationResult(LocalizedText.MaximumLogAgeInDaysInvalid, typeof(ApplicationSettings), "MaximumLogAgeInDays", "MaximumLogAgeInDaysInvalid", null));
            }

            // When refresh is enabled the interval must be 1 to 999 minutes: 0 and 1000 fail, 999
            // passes.
            if (this.EnableAutoRefresh && (this.AutoRefreshIntervalMinutes < 1 || this.AutoRefreshIntervalMinutes > 999))
            {
                results.AddResult(new ValidationResult(LocalizedText.AutoRefreshIntervalMinutesInvalid, typeof(ApplicationSettings), "AutoRefreshIntervalMinutes", "AutoRefreshIntervalMinutesInvalid", null));
            }

            // Checked no matter how the other switches are set; a value of 0 or less fails.
            if (this.AgentConnectionStatusCheckTimeIntervalMinutes < 1 || this.AgentConnectionStatusCheckTimeIntervalMinutes > int.MaxValue)
            {
                results.AddResult(new ValidationResult(LocalizedText.AgentConnectionStatusCheckIntervalInvalid, typeof(ApplicationSettings), "AgentConnectionStatusCheckTimeIntervalMinutes", "AgentConnectionStatusCheckIntervalInvalid", null));
            }

            // Rejects 0 or less and anything above 2147383647.
            if (this.AgentConnectionTimeoutMinutes < 1 || this.AgentConnectionTimeoutMinutes > 2147383647)
            {
                results.AddResult(new ValidationResult(LocalizedText.AgentConnectionTimeoutInvalid, typeof(ApplicationSettings), "AgentConnectionTimeoutMinutes", "AgentConnectionTimeoutInvalid", null));
            }
        }

        /// <summary>
        /// Compares all twenty properties one by one, with strings compared by ordinal ==. Case
        /// differences count as different, and so does null versus an empty string. Anything that
        /// is not an ApplicationSettings, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ApplicationSettings)
            {
                // A subclass instance also passes the is check, and it is compared on these
                // properties alone.
                var settings = (ApplicationSettings)obj;
                return (this.EnableDeleteOldLogs == settings.EnableDeleteOldLogs
                    && this.EnableDeleteAgentExcessLogs == settings.EnableDeleteAgentExcessLogs
                    && this.EnableAutoRefresh == settings.EnableAutoRefresh
                    && this.MaximumLogNumberPerAgent == settings.MaximumLogNumberPerAgent
                    && this.MaximumLogAgeInDays == settings.MaximumLogAgeInDays
                    && this.AutoRefreshIntervalMinutes == settings.AutoRefreshIntervalMinutes
                    && this.AgentConnectionStatusCheckTimeIntervalMinutes == settings.AgentConnectionStatusCheckTimeIntervalMinutes
                    && this.AgentConnectionTimeoutMinutes == settings.AgentConnectionTimeoutMinutes
                    && this.EmailServerTypeName == settings.EmailServerTypeName
                    && this.EmailSenderName == settings.EmailSenderName
                    && this.EmailSenderAddress == settings.EmailSenderAddress
                    && this.EmailServerAddress == settings.EmailServerAddress
                    && this.EmailServerPort == settings.EmailServerPort
                    && this.EmailServerUseSsl == settings.EmailServerUseSsl
                    && this.EmailServerRequiresAuthentication == settings.EmailServerRequiresAuthentication
                    && this.EmailServerUserName == settings.EmailServerUserName
                    && this.EmailServerPassword == settings.EmailServerPassword
                    && this.EmailServerRetryCount == settings.EmailServerRetryCount
                    && this.EmailServerTimeoutIntervalInSeconds == settings.EmailServerTimeoutIntervalInSeconds
                    && this.HubConnectionUrl == settings.HubConnectionUrl);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }
    }
}
