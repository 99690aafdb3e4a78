/*
 * Validates user models. Constructor flags switch repository-backed checks on and off: user-name
 * uniqueness against the user repository, and either uniqueness or existence of the storage-server
 * group against the storage server repository. The flags are fixed per validator instance.
 */
using System;
using FluentValidation;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Extensions;
using ManagementServer.Web.Common.Models.Validator;

namespace ManagementServer.Web.Common.Models.Users
{
    public class UserValidator<T> : AbstractValidator<T>
        where T : IUser
    {
        public UserValidator(UserRepository userRepository,
            IStorageServerRepository storageServerRepository, bool userNameMustBeUnique, bool storageServerGroupMustBeUnique,
            bool skipValidatingIfStorageServerGroupExistsOrIsUnique)
        {
            // The When applies only to UniqueUserName, so NotEmpty and MaximumLength(50) always
            // run. Cascade Stop skips the lookup once either of them fails.
            RuleFor(x => x.UserName).Cascade(CascadeMode.Stop).NotEmpty().MaximumLength(50).UniqueUserName(userRepository)
                .When(x =>
                    {
                        return userNameMustBeUnique;
                    }, ApplyConditionTo.CurrentValidator);

            // With AllValidators, a null or empty password skips the rule entirely; a
            // five-character password fails.
            RuleFor(x => x.Password).Length(6, 100)
                .When(x => !String.IsNullOrEmpty(x.Password), ApplyConditionTo.AllValidators);

            RuleFor(x => x.EmailAddress).Cascade(CascadeMode.Stop).NotEmpty().MaximumLength(128).EmailAddress();
            // Each When gates only the check just before it. NotEmpty runs if a group is given or
            // uniqueness is required. The uniqueness check runs when uniqueness is required and
            // skipping is off. The existence check runs for a non-null group when uniqueness is
            // not required and skipping is off.
            RuleFor(x => x.StorageServerGroup).Cascade(CascadeMode.Stop).NotEmpty()
                .When(x => x.StorageServerGroup != null | storageServerGroupMustBeUnique, ApplyConditionTo.CurrentValidator)
                .MaximumLength(128)
                .SetValidator(new UniqueStorageServerGroupValidator<T>(storageServerRepository))
                .When(x => storageServerGroupMustBeUnique && !skipValidatingIfStorageServerGroupExistsOrIsUnique, ApplyConditionTo.CurrentValidator)
                .SetValidator(new StorageServerGroupValidator<T>(storageServerRepository))
                .When(x => x.StorageServerGroup != null && !storageServerGroupMustBeUnique && !skipValidatingIfStorageServerGroupExistsOrIsUnique, ApplyConditionTo.CurrentValidator);
            RuleFor(x => x.Description).MaximumLength(128);
            RuleFor(x => x.RoleId).NotEmpty();
            RuleFor(x => x.Comments).MaximumLength(255);
        }
    }
}
