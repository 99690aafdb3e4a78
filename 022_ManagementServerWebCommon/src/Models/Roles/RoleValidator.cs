/*
 * Validates Role with the shared rules but without the name-uniqueness check.
 */
namespace ManagementServer.Web.Common.Models.Roles
{
    public class RoleValidator : RoleBaseValidator<Role>
    {
        public RoleValidator(IUniqueRoleValidator uniqueRoleValidator) : base(uniqueRoleValidator, false)
        { }
    }
}
