/*
 * Form-bound upload request that binds the "File" form field, with a nested validator that
 * FluentValidation runs on it.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using FluentValidation;

namespace ManagementServer.Web.Common.Models.BackupClientSetupInstallers
{
    public class CreateBackupClientSetupInstallerRequest
    {
        [FromForm(Name = "File")]
        public IFormFile File { get; set; }

        public class CreateBackupClientSetupInstallerRequestValidator : AbstractValidator<CreateBackupClientSetupInstallerRequest>
        {
            public CreateBackupClientSetupInstallerRequestValidator(IUniqueBackupClientSetupInstallerApiValidator uniqueBackupClientSetupInstallerValidator)
            {
                // Cascade Stop stops the File rule after its first failing check.
                RuleFor(x => x.File).Cascade(CascadeMode.Stop).NotEmpty();

                // The nested rules read File.FileName and File.Length, so they run only when a
                // file is present. A missing file is reported only by the NotEmpty rule above.
                When(x => x.File != null, () =>
                {
                    // The name rule is asynchronous because of its uniqueness lookup, so this
                    // validator must be run with the async validation API.
                    RuleFor(x => x.File.FileName).SetAsyncValidator(new BackupClientSetupInstallerFileNameValidator<CreateBackupClientSetupInstallerRequest>(uniqueBackupClientSetupInstallerValidator));
                    RuleFor(x => x.File.Length).SetValidator(new BackupClientSetupInstallerFileSizeValidator<CreateBackupClientSetupInstallerRequest>());
                });
            }
        }
    }
}
