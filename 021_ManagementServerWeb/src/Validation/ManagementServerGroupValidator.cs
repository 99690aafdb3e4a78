using System.Threading;
using System.Threading.Tasks;
using FluentValidation;
using FluentValidation.Validators;
using ManagementServer.Web.Common.Models.Validator;

namespace ManagementServer.Web.Validation
{
    /// <summary>
    /// The default group preset in a backup client installer must be a group the signed-in user
    /// may reach. A null group passes (the client then asks its user for a group).
    /// </summary>
    public class ManagementServerGroupValidator<T> : AsyncPropertyValidator<T, long?>
    {
        private readonly IAccessibleGroupValidator accessibleGroupValidator;

        public ManagementServerGroupValidator(IAccessibleGroupValidator accessibleGroupValidator)
        {
            this.accessibleGroupValidator = accessibleGroupValidator;
        }

        public override string Name => "ManagementServerGroupValidator";

        public override async Task<bool> IsValidAsync(ValidationContext<T> context, long? value, CancellationToken cancellation)
        {
            return !value.HasValue || await accessibleGroupValidator.IsAccessible(value.Value, cancellation);
        }

        protected override string GetDefaultMessageTemplate(string errorCode) =>
            "The group {PropertyValue} does not exist or is not accessible.";
    }
}
