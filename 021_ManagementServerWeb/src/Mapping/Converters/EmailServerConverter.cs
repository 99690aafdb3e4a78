/*
 * Builds the email server model from the SMTP fields of a policy. A missing host gives an
 * ObnoLorEmailServer. Otherwise a CustomEmailServer is built with its authentication choice and
 * defaults for any unset numeric or flag value.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using EmailServer = ManagementServer.Web.Common.Models.Jobs.Settings.EmailServer;

namespace ManagementServer.Web.Mapping.Converters
{
    public class EmailServerConverter : IValueConverter<BackupPolicySetting2, EmailServer>
    {
        public EmailServer Convert(BackupPolicySetting2 source, ResolutionContext context)
        {
            // Null or empty host picks ObnoLorEmailServer, and the other SMTP fields are then not
            // read.
            if (string.IsNullOrEmpty(source.EmailSMTPHost))
            {
                return new ObnoLorEmailServer();
            }

            EmailServerAuthentication authentication;
            // Only the user name is copied into Authentication. No password is set here.
            if (source.EmailSMTPAuthenticate == false)
            {
                authentication = new NoAuthentication();
            }
            else
            {
                authentication = new Authentication
                {
                    UserName = source.EmailSMTPUserName,
                };
            }
            
            // Unset values fall back to port 25, SSL off, 1 retry and a 5 second timeout. For
            // example, EmailSMTPPort null and EmailTimeout 30 give Port 25 and TimeoutInSeconds
            // 30.
            var emailServer = new CustomEmailServer
            {
                SenderName = string.IsNullOrEmpty(source.EmailSendName) ? null : source.EmailSendName,
                SenderEmail = string.IsNullOrEmpty(source.EmailSendFrom) ? null : source.EmailSendFrom,
                Address = string.IsNullOrEmpty(source.EmailSMTPHost) ? null : source.EmailSMTPHost,
                Port = source.EmailSMTPPort ?? 25,
                SSL = source.EmailUseSsl ?? false,
                MaximumNumberOfRetries = source.EmailRetries ?? 1,
                TimeoutInSeconds = source.EmailTimeout ?? 5,
                Authentication = authentication
            };
            return emailServer;
        }
    }
}
