using FluentValidation;
using ManagementServer.Client.Common.Helpers.Constants.AmazonS3;
using ManagementServer.Web.Common.Models.AmazonS3Compatible;

namespace ManagementServer.Web.Common.Validation.AmazonS3Compatible
{
    /// <summary>
    /// The amazon s3 compatible user name and backup directory validator.
    /// </summary>
    /// <typeparam name="T"> The Amazon S3 compatible user name and backup directory type.</typeparam>
    public class AmazonS3CompatibleUserNameBackupDirectoryValidator<T> : AbstractValidator<T> where T : IAmazonS3CompatibleUserNameBackupDirectory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AmazonS3CompatibleUserNameBackupDirectoryValidator{T}"/> class.
        /// </summary>
        public AmazonS3CompatibleUserNameBackupDirectoryValidator()
        {
            // The When condition guards only the key-name check (it cannot read null); the
            // name itself is required.
            this.RuleFor(x => x.UserName)
                .NotEmpty()
                .Length(AmazonS3Constants.User.NameMin, AmazonS3Constants.User.NameMax)
                .AmazonS3ObjectKeyName()
                .When(x => !string.IsNullOrEmpty(x.UserName), ApplyConditionTo.CurrentValidator);

            // Same pattern as the user name: the directory is required, and a non-empty one must
            // meet the length and character rules.
            this.RuleFor(x => x.BackupDirectory)
                .NotEmpty()
                .Length(AmazonS3Constants.User.Directory.NameMin, AmazonS3Constants.User.Directory.NameMax)
                .AmazonS3ObjectKeyName()
                .When(x => !string.IsNullOrEmpty(x.BackupDirectory), ApplyConditionTo.CurrentValidator);
        }
    }
}
