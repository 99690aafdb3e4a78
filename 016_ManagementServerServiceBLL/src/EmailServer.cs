using System;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Sends e-mails through the given server settings (see EmailSetting for the retries).
    /// </summary>
    public class EmailServer
    {
        private readonly IEmailServerSettings settings;

        public EmailServer(IEmailServerSettings settings)
        {
            this.settings = settings;
        }

        /// <returns>The UTC time the message was sent.</returns>
        public DateTime Send(EmailMessage emailMessage)
        {
            return EmailSetting.Send(settings, emailMessage);
        }
    }
}
