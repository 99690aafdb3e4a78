using FluentValidation;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class BackupSourceSelection
    {
        [Key]
        public string Path { get; set; }

        /// <summary>
        /// A single-character type code.
        /// </summary>
        public char Type { get; set; }

        // Validation
        public class BackupSourceSelectionValidator : AbstractValidator<BackupSourceSelection>
        {
            public BackupSourceSelectionValidator()
            {
                // Path is not null or empty and maximum length is 512 characters
                RuleFor(x => x.Path)
                    .NotEmpty()
                    .MaximumLength(512);

                // Type is not empty
                RuleFor(x => x.Type)
                    .NotEmpty();
            }
        }
    }
}
