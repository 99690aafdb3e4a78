/*
 * Holds the settings EmailServer needs to send mail through IEmailServerSettings. The static
 * factory gives the fixed settings of the built-in server.
 */
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL
{
    public class EmailServerSettings : IEmailServerSettings
    {
        public string EmailServerTypeName { get; set; }
        public string EmailServerAddress { get; set; }
        public int EmailServerPort { get; set; }
        public bool EmailServerUseSsl { get; set; }
        public bool EmailServerRequiresAuthentication { get; set; }
        public string EmailServerUserName { get; set; }
        public string EmailServerPassword { get; set; }
        public int EmailServerRetryCount { get; set; }
        public int EmailServerTimeoutIntervalInSeconds { get; set; }
        public string EmailSenderName { get; set; }
        public string EmailSenderAddress { get; set; }

        /// <summary>
        /// The built-in (ObnoLor) server; its connection values are the ones EmailSetting sends through.
        /// </summary>
        public static EmailServerSettings CreateBuiltInEmailServerSettings()
        {
            // The server address, port 587 with SSL, authentication, 5 retries and a 30-second
            // timeout are fixed here. EmailServerUserName and EmailServerPassword are not set, so
            // they stay null on this object.
            return new EmailServerSettings
            {
                EmailServerTypeName = EmailServerType.ObnoLor,
                EmailServerAddress = "smtp.mandrillapp.com",
                EmailServerPort = 587,
                EmailServerUseSsl = true,
                EmailServerRequiresAuthentication = true,
                EmailServerRetryCount = 5,
                EmailServerTimeoutIntervalInSeconds = 30,
                EmailSenderName = BuiltInEmailServer.NotificationEmailSenderName,
                EmailSenderAddress = BuiltInEmailServer.NotificationEmailSenderAddress
            };
        }
    }
}
