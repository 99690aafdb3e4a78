/*
 * Holds one record of server-wide settings for log cleanup, agent connection checks and outgoing
 * email, with the data-annotation key marking its identity.
 */
namespace ManagementServer.Web.Common.Models
{
	using System.ComponentModel.DataAnnotations;

	public class ApplicationSettings
	{
		public ApplicationSettings()
		{
			// Fixing the key at 1 means every new instance refers to the same single row, so
			// saving one replaces the stored settings rather than adding another record.
			this.ApplicationSettingsId = 1;
		}

		[Key]
		public long ApplicationSettingsId { get; set; }

		public bool EnableDeleteAgentExcessLogs { get; set; }

		public bool EnableDeleteOldLogs { get; set; }

		public int MaximumLogNumberPerAgent { get; set; }

		public int MaximumLogAgeInDays { get; set; }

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

		public string EmailServerPassword { get; set; }

		public int EmailServerRetryCount { get; set; }

		public int EmailServerTimeoutIntervalInSeconds { get; set; }

		public string EmailServerRecipientToEmailAddresses { get; set; }
	}
}
