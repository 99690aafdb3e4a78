/*
 * Holds the fixed sender names and addresses for notification and user-registration mail. Both
 * kinds of mail use the same sender address.
 */
namespace ManagementServer.Database.Model
{
    public class BuiltInEmailServer
    {
        public const string NotificationEmailSenderName = "SampleBackup Alerts";
        public const string NotificationEmailSenderAddress = "noreply@samplebackup.example";
        public const string UserRegistrationEmailSenderName = "SampleVendor SampleBackup CMon";
        public const string UserRegistrationEmailSenderAddress = "noreply@samplebackup.example";
    }
}
