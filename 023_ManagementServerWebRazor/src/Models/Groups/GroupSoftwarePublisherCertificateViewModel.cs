/*
 * Adds an uploaded certificate file to the group certificate model and validates it on top of the
 * shared base rules.
 */
using FluentValidation;
using ManagementServer.Web.Common.Models.Groups;
using ManagementServer.Web.Common.Validation;
namespace ManagementServer.Web.Razor.Models.Groups
{
    public class GroupSoftwarePublisherCertificateViewModel : GroupSoftwarePublisherCertificateBaseModel
    {
        public ISoftwarePublisherCertificateFile File { get; set; }
    }

    public class GroupSoftwarePublisherCertificateViewModelValidator : AbstractValidator<GroupSoftwarePublisherCertificateViewModel>
    {
        public GroupSoftwarePublisherCertificateViewModelValidator()
        {
            Include(new GroupSoftwarePublisherCertificateBaseValidator());
            // Cascade Stop ends the chain once NotNull fails, so the certificate check that uses
            // the model's Password never sees a null File.
            RuleFor(x => x.File)
                .Cascade(CascadeMode.Stop)
                .NotNull()
                .ValidateSoftwarePublisherCertificate(x => x.Password);
        }
    }
}
