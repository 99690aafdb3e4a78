/*
 * Checks the optional user name and backup directory of an S3-compatible target. Each rule sits
 * under a When guard, so a null or empty value skips its checks and passes.
 */
using FluentValidation;
using ManagementServer.Service.BLL.Models.AmazonS3Compatible;
using ManagementServer.Web.Common.Validation.AmazonS3Compatible;

namespace ManagementServer.Service.BLL.Validation.AmazonS3Compatible
{
    public class AmazonS3CompatibleUserNameBackupDirectoryValidator<T> : AbstractValidator<T>
        where T : IAmazonS3CompatibleUserNameBackupDirectory
    {
        public AmazonS3CompatibleUserNameBackupDirectoryValidator()
        {
            When(x => !string.IsNullOrEmpty(x.UserName), 
                () =>
                {
                    // A present user name must be at most 40 characters and pass
                    // AmazonS3ObjectKeyName.
                    RuleFor(x => x.UserName).NotEmpty().Length(1, 40).AmazonS3ObjectKeyName();
                });

            When(x => !string.IsNullOrEmpty(x.BackupDirectory), 
                () =>
                {
                    // A present backup directory may have up to 99 characters and gets the same
                    // key-name check.
                    RuleFor(x => x.BackupDirectory).NotEmpty().Length(1, 99).AmazonS3ObjectKeyName();
                });
        }
    }
}
