using System.Collections.Generic;
using FluentValidation;
using ManagementServer.Service.BLL.Repository;

namespace ManagementServer.Web.Common.Models.Users
{
    /// <summary>
    /// Body of a create-user API call: the user itself plus the groups, storage server groups and
    /// storage servers it is given at once.
    /// </summary>
    public class CreateUserRequest : IUser
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string EmailAddress { get; set; }

        public string StorageServerGroup { get; set; }

        public string Description { get; set; }

        public long RoleId { get; set; }

        public string Comments { get; set; }

        public bool RequireSetPasswordOnNextLogin { get; set; }

        public bool SendRegistrationEmail { get; set; }

        /// <summary>
        /// When set, StorageServerGroup names a group to create on the storage server for the user.
        /// </summary>
        public bool CreateStorageServerGroupForUser { get; set; }

        public IEnumerable<long> GroupIds { get; set; }

        public IEnumerable<long> StorageServerGroupIds { get; set; }

        public IEnumerable<long> AmazonS3CompatibleStorageServerIds { get; set; }

        /// <summary>
        /// The user rules with the user name always checked for uniqueness.
        /// </summary>
        public class CreateUserRequestValidator : AbstractValidator<CreateUserRequest>
        {
            public CreateUserRequestValidator(UserRepository userRepository, IStorageServerRepository storageServerRepository,
                bool storageServerGroupMustBeUnique, bool skipValidatingIfStorageServerGroupExistsOrIsUnique)
            {
                Include(new UserValidator<CreateUserRequest>(userRepository, storageServerRepository, true,
                    storageServerGroupMustBeUnique, skipValidatingIfStorageServerGroupExistsOrIsUnique));
            }
        }
    }
}
