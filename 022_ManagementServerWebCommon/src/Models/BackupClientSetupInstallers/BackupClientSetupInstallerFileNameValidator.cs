/*
 * FluentValidation rule for an uploaded installer file name that runs its checks in order and
 * stops at the first failure. Each failure stores its own text in the DynamicError argument, and
 * the default template shows only that text.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using FluentValidation;
using FluentValidation.Validators;
using ManagementServer.Client.Common.Helpers.Extensions;

namespace ManagementServer.Web.Common.Models.BackupClientSetupInstallers
{
    public class BackupClientSetupInstallerFileNameValidator<T> : AsyncPropertyValidator<T, string>
    {
        private readonly IUniqueBackupClientSetupInstallerValidator validator;

        public BackupClientSetupInstallerFileNameValidator(IUniqueBackupClientSetupInstallerValidator validator)
        {
            this.validator = validator;
        }

        public override string Name => "BackupClientSetupInstallerFileNameValidator";

        public override async Task<bool> IsValidAsync(ValidationContext<T> context, string fileName, CancellationToken token)
        {
            // The order matters: the cheap local checks come first, so the async uniqueness lookup
            // only runs for names that are already well formed.
            if (string.IsNullOrEmpty(fileName))
            {
                context.MessageFormatter.AppendArgument("DynamicError", $@"'File' must not be empty.");

                return false;
            }

            // The comparison is case-sensitive, so "setup.exe" passes and "SETUP.EXE" fails here.
            if (!fileName.EndsWith(".exe"))
            {
                context.MessageFormatter.AppendArgument("DynamicError", $@"'File' must have an 'exe' file extension.");

                return false;
            }

            // Five characters is the shortest name that can pass, such as "a.exe"; ".exe" ends
            // correctly but has only 4 characters and fails here.
            if (fileName.Length < 5 || fileName.Length > 256)
            {
                context.MessageFormatter.AppendArgument("DynamicError", $@"'FileName' must be between 5 and 256 characters. You entered {fileName.Length} characters.");

                return false;
            }

            if (!fileName.IsValidWindowsFilename())
            {
                context.MessageFormatter.AppendArgument("DynamicError", $"'{fileName}' is not a valid Windows file name.");

                return false;
            }

            // The lookup gets the caller's cancellation token so it can stop the store check when
            // cancellation is requested.
            if (!await validator.CheckIfUnique(fileName, token))
            {
                context.MessageFormatter.AppendArgument("DynamicError", $@"'File' with the same name already exists.");

                return false;
            }

            return true;
        }

        protected override string GetDefaultMessageTemplate(string errorCode)
        {
            return "{DynamicError}";
        }
    }
}
