/*
 * Validates CreateRoleRequest through RoleBaseValidator, passing the uniqueness checker and a true
 * flag to the base.
 */
namespace ManagementServer.Web.Common.Models.Roles
{
	public class CreateRoleRequestValidator : RoleBaseValidator<CreateRoleRequest>
    {
		public CreateRoleRequestValidator(IUniqueRoleValidator uniqueRoleValidator) : base(uniqueRoleValidator, true)
		{
		}
	}
}
