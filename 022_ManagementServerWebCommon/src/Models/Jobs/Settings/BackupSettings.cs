/*
 * Settings model of a file backup job plus its FluentValidation validator. The validator requires
 * each polymorphic member (run-as, filters, e-mail settings, retention) and passes it to the
 * validator registered for its runtime subtype. It then ties the encryption key, compression and
 * media options to the kind of destination through extension rules that take the job helper, since
 * the settings object itself holds no destination.
 */
using FluentValidation;
using ManagementServer.Web.Common.Helpers;
using ManagementServer.Web.Common.Validation;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    /// <summary>
    /// Settings of a file backup job.
    /// </summary>
    public class BackupSettings : Settings
    {
        public const string OdataType = "#Settings.BackupSettings";

        public BackupType BackupMode { get; set; }

        public BackupWriteMode WriteMode { get; set; }

        public BackupVerifyMode Verification { get; set; }

        public bool Compression { get; set; }

        public AfterBackupAction AfterJobAction { get; set; }

        public bool BackupAccessControlList { get; set; }

        public bool AutomaticallyEjectMedia { get; set; }

        public bool BackupOpenFilesUsingVolumeShadowCopyService { get; set; }

        public bool EnableDriveLetterManagement { get; set; }

        public bool BackupEmptyFolders { get; set; }

        public bool PrintLog { get; set; }

        public RunAs RunAs { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string NetworkCredentialsDomainUserName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string NetworkCredentialsPassword { get; set; }

        public EncryptionType Encryption { get; set; }

        /// <summary>
        /// Never read back; a job that keeps its stored key sends none.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EncryptionKey { get; set; }

        public SendNotification NotificationCondition { get; set; }

        public BaseEmailSettings Email { get; set; }

        public BaseFilters Filters { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CommandToRunBeforeBackup { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CommandToRunAfterBackup { get; set; }

        public Retention Retention { get; set; }

        /// <summary>
        /// The polymorphic parts are checked by their runtime subtype; options a cloud or Amazon S3
        /// compatible destination fixes must hold the value that destination takes.
        /// </summary>
        public class BackupSettingsValidator : AbstractValidator<BackupSettings>
        {
            public BackupSettingsValidator(IJobHelper jobHelper)
            {
                // SetInheritanceValidator runs a child validator only for the subtypes added to
                // it, so a RunAs, Filters or Email value of any other subtype passes once NotNull
                // holds.
                RuleFor(x => x.RunAs).NotNull().SetInheritanceValidator(x => x.Add(new RunAsUser.RunAsUserValidator(jobHelper)));
                RuleFor(x => x.Filters).NotNull().SetInheritanceValidator(x => x.Add(new Filters.FiltersValidator()));
                RuleFor(x => x.Email).NotNull().SetInheritanceValidator(x => x.Add(new SendEmailNotifications.SendEmailNotificationsValidator(jobHelper)));
                // Days, months and years retention each have their own validator; a retention of
                // any other subtype is checked only for null.
                RuleFor(x => x.Retention).NotNull().SetInheritanceValidator(x =>
                {
                    x.Add(new RetentionWithDays.RetentionWithDaysValidator());
                    x.Add(new RetentionWithMonths.RetentionWithMonthsValidator());
                    x.Add(new RetentionWithYears.RetentionWithYearsValidator());
                });

                // The key must be empty when encryption is off or the destination is a cloud
                // device, and present otherwise; so with encryption on and a local destination, an
                // empty EncryptionKey fails the second rule, while a cloud destination with
                // encryption on must send no key.
                RuleFor(x => x.EncryptionKey)
                    .EmptyWhenEncryptionTypeIsNoneOrDestinationIsACloudDevice(jobHelper)
                    .NotEmptyWhenEncryptionTypeIsNotNoneAndDestinationIsNotACloudDevice(jobHelper);

                // Compression must be true for a cloud storage destination and false for an Amazon
                // S3 compatible one; other destinations accept either value.
                RuleFor(x => x.Compression).TrueWhenDestinationIsACloudStorageDevice(jobHelper)
                    .EqualWhenDestinationIsAnAmazonS3CompatibleDevice(false, jobHelper);
                RuleFor(x => x.AutomaticallyEjectMedia).FalseWhenDestinationIsACloudStorageDevice(jobHelper)
                    .EqualWhenDestinationIsAnAmazonS3CompatibleDevice(false, jobHelper);
                RuleFor(x => x.EnableDriveLetterManagement).FalseWhenDestinationIsACloudStorageDevice(jobHelper)
                    .EqualWhenDestinationIsAnAmazonS3CompatibleDevice(false, jobHelper);
                // Unlike the two flags above, an Amazon S3 compatible destination requires true
                // here, while a cloud storage destination requires false.
                RuleFor(x => x.BackupEmptyFolders).FalseWhenDestinationIsACloudStorageDevice(jobHelper)
                    .EqualWhenDestinationIsAnAmazonS3CompatibleDevice(true, jobHelper);
                // This flag and the two below are constrained for one destination kind only;
                // PrintLog must be false for cloud storage, the other two take fixed values for
                // Amazon S3 compatible destinations.
                RuleFor(x => x.PrintLog).FalseWhenDestinationIsACloudStorageDevice(jobHelper);
                RuleFor(x => x.BackupAccessControlList).EqualWhenDestinationIsAnAmazonS3CompatibleDevice(false, jobHelper);
                RuleFor(x => x.BackupOpenFilesUsingVolumeShadowCopyService).EqualWhenDestinationIsAnAmazonS3CompatibleDevice(true, jobHelper);
            }
        }
    }
}
