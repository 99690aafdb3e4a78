/*
 * Settings for sending mail through a server: type name, address and port, SSL, optional
 * credentials, retry count, timeout and sender identity, all readable and writable.
 */
namespace ManagementServer.Service.BLL
{
    public interface IEmailServerSettings
    {
        string EmailServerTypeName { get; set; }
        string EmailServerAddress { get; set; }
        int EmailServerPort { get; set; }
        bool EmailServerUseSsl { get; set; }
        bool EmailServerRequiresAuthentication { get; set; }
        string EmailServerUserName { get; set; }
        string EmailServerPassword { get; set; }
        int EmailServerRetryCount { get; set; }
        /// <summary>
        /// The timeout is in whole seconds, not milliseconds.
        /// </summary>
        int EmailServerTimeoutIntervalInSeconds { get; set; }
        string EmailSenderName { get; set; }
        string EmailSenderAddress { get; set; }
    }
}
