/*
 * Validates a create request by reusing the base group rules and checking that the name is free
 * under the requested parent.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FluentValidation;

namespace ManagementServer.Web.Common.Models.Groups
{
    public class CreateGroupRequest : BaseGroupRequest
    {
        public CreateGroupRequest()
        {
        }

        public class CreateGroupRequestValidator : AbstractValidator<CreateGroupRequest>
        {
            private readonly IUniqueGroupValidator uniqueGroupValidator;

            public CreateGroupRequestValidator(
                IUniqueGroupValidator uniqueGroupValidator)
            {
                // The method group delegate reads uniqueGroupValidator only when validation runs,
                // so the field is already set by the time it is used.
                Include(
                    new BaseGroupRequestValidator<CreateGroupRequest>(
                        GroupNameIsUnique));
                this.uniqueGroupValidator = uniqueGroupValidator;
            }

            private async Task<bool> GroupNameIsUnique(CreateGroupRequest request, CancellationToken token)
            {
                return await uniqueGroupValidator.GroupNameDoesNotExistAsync(request.Name,
                    request.ParentGroupId,
                    token);
            }
        }
    }
}
