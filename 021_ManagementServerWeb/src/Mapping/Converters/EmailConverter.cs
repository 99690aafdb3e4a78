/*
 * Turns a policy's email flags into the notification settings model. Email logging switched off
 * gives a no-notifications result. Switched on, it builds send settings, with the SMTP server part
 * taken from EmailServerConverter.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.Mapping.Converters
{
    public class  EmailConverter : IValueConverter<BackupPolicySetting2, BaseEmailSettings>
    {
        public BaseEmailSettings Convert(BackupPolicySetting2 source, ResolutionContext context)
        {
            // When EmailLog is false, every other email field is ignored.
            if (!source.EmailLog)
            {
                return new NoEmailNotifications();
            }

            // The server part comes from a new EmailServerConverter called directly, not through
            // the mapping context. Empty recipient and subject strings become null, so "" and null
            // look the same to the caller.
            var sendEmailNotifications = new SendEmailNotifications
            {
                EmailServer = new EmailServerConverter().Convert(source, context),
                AttachLogFiles = source.EmailLogAttachment,
                CC = string.IsNullOrEmpty(source.EmailSendCc) ? null : source.EmailSendCc,
                To = string.IsNullOrEmpty(source.EmailSendTo) ? null : source.EmailSendTo,
                Subject = string.IsNullOrEmpty(source.EmailSubject) ? null : source.EmailSubject
            };

            return sendEmailNotifications;
        }
    }
}
