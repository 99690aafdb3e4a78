/*
 * Validates an edit request with the base group rules, checking name uniqueness under the parent
 * while passing the group's own id.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FluentValidation;

namespace ManagementServer.Web.Common.Models.Groups
{
    public class EditGroupRequest : BaseGroupRequest
    {
        public long GroupId { get; set; }

        public EditGroupRequest()
        {
        }

        public class EditGroupRequestValidator : AbstractValidator<EditGroupRequest>
        {
            private readonly IUniqueGroupValidator uniqueGroupValidator;

            public EditGroupRequestValidator(
                IUniqueGroupValidator uniqueGroupValidator)
            {
                Include(
                    new BaseGroupRequestValidator<EditGroupRequest>(
                        GroupNameIsUnique));
                this.uniqueGroupValidator = uniqueGroupValidator;
            }

            /// <summary>
            /// The only difference from the create check is the GroupId passed as a fourth
            /// argument. As there, the delegate runs only during validation, after the constructor
            /// has set the field.
            /// </summary>
            private async Task<bool> GroupNameIsUnique(EditGroupRequest request, CancellationToken token)
            {
                return await uniqueGroupValidator.GroupNameDoesNotExistAsync(request.Name,
                    request.ParentGroupId,
                    token,
                    request.GroupId);
            }
        }
    }
}
