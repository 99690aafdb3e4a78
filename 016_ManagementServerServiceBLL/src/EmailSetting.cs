/*
 * Builds and sends email over SMTP. Action messages get their subject and body filled from job
 * history placeholders, notifications are sent as they are, and a fixed test message checks the
 * server settings. Each public Send and Test funnels into the internal Send. That method
 * configures an SmtpClient, retries on SMTP failures, and either returns the UTC send time or
 * throws the last error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Mapping;

namespace ManagementServer.Service.BLL {
	public class EmailSetting {
		/// <summary>
		/// Subject and body are filled separately from the same variable table. Recipients and the
		/// HTML flag are copied from the action unchanged.
		/// </summary>
		public static EmailMessage CreateEmailMessage(action action, JobHistory jobHistory) {
			var substitutedSubject = SubstituteVariables(action.Subject, action, jobHistory);
			var substitutedBody = SubstituteVariables(action.Body, action, jobHistory);

			return new EmailMessage(action.RecipientTo, substitutedSubject, substitutedBody, action.IsBodyHtml);
		}

		public static DateTime Send(ManagementServerDatabase context, IMapper mappingEngine, EmailMessage emailMessage) {
			var applicationSettings = new Repository.ApplicationSettingsRepository(context).Get();

			return Send(applicationSettings, emailMessage);
		}

		/// <summary>
		/// Returns a nullable time, though the internal Send it calls either returns a value or
		/// throws.
		/// </summary>
		public static DateTime? Send(ManagementServerDatabase context, IMapper mappingEngine, notification notification) {
			var applicationSettings = new Repository.ApplicationSettingsRepository(context).Get();
			var emailMessage = new EmailMessage(notification.RecipientTo, notification.Subject, notification.Body, notification.IsBodyHtml);

			return Send(applicationSettings, emailMessage);
		}

		public static void Test(ApplicationSettings applicationSettings, string recipientToEmailAddresses) {
			var emailMessage = new EmailMessage(recipientToEmailAddresses, "Test email", "This is a test email.", isBodyHtml: false);

			// The returned timestamp is dropped, so a failed test shows up only as the thrown
			// SmtpException.
			Send(applicationSettings, emailMessage);
		}

		internal static DateTime Send(IEmailServerSettings applicationSettings, EmailMessage emailMessage) {
			string sender = applicationSettings.EmailSenderAddress;
			string senderFriendlyName = applicationSettings.EmailSenderName;
			string serverAddress = applicationSettings.EmailServerAddress;
			int serverPort = applicationSettings.EmailServerPort;
			bool serverRequiresSsl = applicationSettings.EmailServerUseSsl;
			int serverTimeoutIntervalInSeconds = applicationSettings.EmailServerTimeoutIntervalInSeconds;
			int serverRetryCount = applicationSettings.EmailServerRetryCount;
			bool serverRequiresAuthentication = applicationSettings.EmailServerRequiresAuthentication;
			string serverAuthenticationUserName = applicationSettings.EmailServerUserName;
			string serverAuthenticationPassword = applicationSettings.EmailServerPassword;

			if (applicationSettings.EmailServerTypeName == EmailServerType.ObnoLor) {
				sender = "noreply@alerts-sender.example";
				senderFriendlyName = "ObnoLor Alerts";
				serverAddress = "smtp.mandrillapp.com";
				serverPort = 587;
				serverTimeoutIntervalInSeconds = 30;
				serverRetryCount = 5;
				serverRequiresSsl = true;
				serverRequiresAuthentication = true;
				serverAuthenticationUserName = "smtp-user@alerts-sender.example";
				serverAuthenticationPassword = "SMTP_PASSWORD_PLACEHOLDER";
			}

			using (var mailMessage = new MailMessage()) {
				mailMessage.From = new MailAddress(sender, senderFriendlyName);
				mailMessage.Subject = emailMessage.Subject;
				mailMessage.Body = emailMessage.Body;
				mailMessage.IsBodyHtml = emailMessage.IsBodyHtml;

				foreach (string recipientEmailAddress in emailMessage.RecipientToEmailAddresses.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries)) {
					mailMessage.To.Add(recipientEmailAddress);
				}

				using (var smtpClient = new SmtpClient()) {
					smtpClient.Host = serverAddress;
					smtpClient.Port = serverPort;
					smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
					smtpClient.UseDefaultCredentials = false;
					smtpClient.EnableSsl = serverRequiresSsl;
					// Settings hold seconds but SmtpClient.Timeout takes milliseconds, so a
					// setting of 30 becomes 30000.
					smtpClient.Timeout = serverTimeoutIntervalInSeconds * 1000;

					if (serverRequiresAuthentication) {
						smtpClient.Credentials = new NetworkCredential(serverAuthenticationUserName, serverAuthenticationPassword);
					}

					SmtpException sendException;
					// The loop counts attempts, not extra retries. A retry count of 5 allows five
					// sends in total, and a count of 0 or 1 still allows exactly one.
					int count = 0;
					do {
						sendException = null;
						try {
							smtpClient.Send(mailMessage);
							// Only SmtpException is caught, so any other exception leaves on the
							// first attempt without a retry.
							return DateTime.UtcNow;
						} catch (SmtpException exception) {
							sendException = exception;
						}
						count++;
					} while (count < serverRetryCount);

					// Reached only after every attempt has failed, so sendException holds the last
					// failure.
					throw sendException;

				}
			}
		}

		private static string SubstituteVariables(string template, action action, JobHistory jobHistory) {
			// $notificationTime uses a 12-hour clock, so 14:05:00 renders as 02:05:00 PM under an
			// English culture. A missing notification time or end date becomes an empty string,
			// and the other dates use the current culture's default format.
			var variables = new Dictionary<string, string>() {
				{ "$notificationIntervalType", action.notification_interval_types.Name },
				{ "$notificationTime", action.NotificationTime.HasValue ? action.NotificationTime.Value.ToString("hh:mm:ss tt") : string.Empty },
				{ "$dayOfTheMonth", action.DayOfTheMonth.ToString() },
				{ "$dayOfTheWeek", action.DayOfTheWeek.ToString() },
				{ "$agentName", jobHistory.AgentFriendlyName },
				{ "$groupName", jobHistory.AgentGroupName },
				{ "$jobName", jobHistory.JobName },
				{ "$jobStatus", JobStatusMapper.Map(jobHistory.JobStatus) },
				{ "$jobType", jobHistory.JobType.ToString() },
				{ "$startDateTime", jobHistory.StartDateTime.ToString() },
				{ "$endDateTime", jobHistory.EndDateTime.HasValue ? jobHistory.EndDateTime.Value.ToString() : string.Empty },
				{ "$backupClientVersionNumber", jobHistory.BackupClientVersionNumber }
			  };

			// Each key is replaced in turn with an ordinal, case-sensitive Replace over the
			// running text, so a value that contains a later key is also substituted. For "Job
			// $jobName" with JobName "Nightly" the result is "Job Nightly". A null template
			// throws, and a null value removes its placeholder.
			var substitutedText = variables
				.Aggregate(template, (s, r) => s.Replace(r.Key, r.Value));

			return substitutedText;
		}
	}
}
