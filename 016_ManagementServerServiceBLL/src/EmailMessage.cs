/*
 * Holds one e-mail for EmailServer.Send. It can be built through the four-argument constructor or
 * through its setters.
 */
namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// An e-mail to send; RecipientToEmailAddresses holds the addresses separated by ';'.
    /// </summary>
    public class EmailMessage
    {
        /// <summary>
        /// Leaves every string null and IsBodyHtml false, so the caller fills the message through
        /// the setters.
        /// </summary>
        public EmailMessage()
        {
        }

        public EmailMessage(string recipientToEmailAddresses, string subject, string body, bool isBodyHtml)
        {
            RecipientToEmailAddresses = recipientToEmailAddresses;
            Subject = subject;
            Body = body;
            IsBodyHtml = isBodyHtml;
        }

        public string RecipientToEmailAddresses { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public bool IsBodyHtml { get; set; }
    }
}
