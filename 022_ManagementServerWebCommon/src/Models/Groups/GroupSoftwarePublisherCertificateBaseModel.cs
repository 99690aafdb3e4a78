/*
 * Form-bound name and password for a group's software publisher certificate. The validator
 * requires a name of up to 256 characters and allows a password of up to 256 characters, or none.
 */
using FluentValidation;
using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.Common.Models.Groups
{
    public class GroupSoftwarePublisherCertificateBaseModel
    {
        [FromForm(Name = "Name")]
        public string Name { get; set; }

        [FromForm(Name = "Password")]
        public string Password { get; set; }
    }

    public class GroupSoftwarePublisherCertificateBaseValidator : AbstractValidator<GroupSoftwarePublisherCertificateBaseModel>
    {
        public GroupSoftwarePublisherCertificateBaseValidator()
        {
            RuleFor(x => x.Name)
                .Cascade(CascadeMode.Stop)
                .NotEmpty()
                .MaximumLength(256);
            RuleFor(x => x.Password)
                .Length(0, 256);
        }
    }
}
