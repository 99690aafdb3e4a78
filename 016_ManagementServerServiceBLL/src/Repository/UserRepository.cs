/*
 * Manages user accounts and decides which groups, agents and storage resources each user may
 * reach, using the shared ManagementServerDatabase context. The static methods sign in and change
 * passwords through ASP.NET Core Identity, and decrypt every incoming password with
 * EncryptionUtility before Identity sees it. The instance methods read and write user rows, and
 * report failures as WCF FaultException<ValidationFault>. Group access comes from
 * GetAccessibleGroupsIdList: the agent, group and count queries all build on its id list. The
 * "admin" account is special-cased. It skips the license check, and it can't be updated or
 * deleted.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Encryption;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Localization;
using ManagementServer.EFProviders.Security;
using ManagementServer.Service.BLL.ExtensionMethods;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Services;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNetCore.Identity;
using LicenseServer.Client;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace ManagementServer.Service.BLL.Repository
{
    public class UserRepository
    {
        /// <summary>
        /// Every instance query and SaveChanges goes through this one context, so entities changed
        /// in one method stay tracked for later calls on the same instance.
        /// </summary>
        private readonly ManagementServerDatabase context;
        private readonly IMapper mapper;
        /// <summary>
        /// Used only by GetStorageServerGroups, which resolves a user's storage server group ids
        /// into an OData-filtered query.
        /// </summary>
        private readonly StorageServerGroupRepository storageServerGroupRepository;

        public UserRepository(ManagementServerDatabase context, IMapper mapper, StorageServerGroupRepository storageServerGroupRepository)
        {
            this.context = context;
            this.mapper = mapper;
            this.storageServerGroupRepository = storageServerGroupRepository;
        }

        public static bool Authenticate(string userName, string password, ApplicationSignInManager applicationSignInManager)
        {
            // Only non-admin sign-ins are refused when the validated license is disabled; "admin"
            // is checked against its password even then.
            var license = ManagementServerLicenseActivation.GetValidatedLicense(false);
            if (userName != "admin")
            {
                if (!license.Enabled)
                {
                    return false;
                }
            }

            var user = applicationSignInManager.UserManager.FindByNameAsync(userName).Result;
            if (user == null)
            {
                return false;
            }
            // The password arrives encrypted and is decrypted before the check, and
            // lockoutOnFailure is true, so a wrong password counts toward Identity lockout. The
            // async calls are blocked on with Result.
            return applicationSignInManager.CheckPasswordSignInAsync(user, EncryptionUtility.Decrypt(password), true).Result.Succeeded;
        }

        public static IdentityResult ChangePassword(string userName, string oldPassword, string newPassword, UserManager<ApplicationUser> applicationUserManager)
        {
            var user = applicationUserManager.FindByNameAsync(userName).Result;

            if (user == null)
            {
                return IdentityResult.Failed(new IdentityError { Description = "User does not exist." }) ;
            }

            // Saved with the new password hash (the store's UpdateAsync), so only a successful change clears it.
            user.RequireSetPasswordOnFirstLogin = false;
            return applicationUserManager.ChangePasswordAsync(user, EncryptionUtility.Decrypt(oldPassword), EncryptionUtility.Decrypt(newPassword)).Result;
        }

        /// <summary>
        /// Same as the other overload, but returns a bool and saves a new password hint. The hint
        /// is written by a second UpdateAsync that runs only after the password change succeeds.
        /// </summary>
        public static bool ChangePassword(string userName, string oldPassword, string newPassword, string passwordHint, UserManager<ApplicationUser> applicationUserManager)
        {
            var user = applicationUserManager.FindByNameAsync(userName).Result;

            if (user == null)
            {
                return false;
            }
            user.RequireSetPasswordOnFirstLogin = false;
            var result = applicationUserManager.ChangePasswordAsync(user, EncryptionUtility.Decrypt(oldPassword), EncryptionUtility.Decrypt(newPassword)).Result;
            if (!result.Succeeded)
            {
                return false;
            }

            user.PasswordHint = passwordHint;
            result = applicationUserManager.UpdateAsync(user).Result;

            return result.Succeeded;
        }

        public User Get(string userName)
        {
            // Matches the user name ignoring case; returns the converted entity, or the conversion
            // of null when no row matches.
            return context.users.SingleOrDefault(u => u.UserName.Equals(userName, StringComparison.OrdinalIgnoreCase)).ConvertToUser();
        }

        public user_preference GetUserPreferences(long userId)
        {
            return context.user_preferences.SingleOrDefault(x => x.UserId == userId);
        }
        public bool IsUserNameUnique(string userName)
        {
            // Lowercasing both sides makes the check case-insensitive, so "Bob" is not unique when
            // "bob" exists.
            return !context.users.Any(u => u.UserName.ToLower() == userName.ToLower());
        }

        public List<User> GetUsersWithStorageServerGroup(string storageServerGroup)
        {
            return context.users
                .Where(x => x.StorageServerGroup == storageServerGroup)
                .ConvertToUser()
                .ToList();
        }

        public User Get(long userId)
        {
            return context.users.SingleOrDefault(u => u.UserId.Equals(userId)).ConvertToUser();
        }

        public List<User> List()
        {
            return context.users.ConvertToUser().ToList();
        }

        public User Add(User userToAdd, string password, string passwordHint, IUserStore<ApplicationUser> applicationUserStore)
        {
            var valFault = new ValidationFault();

            // The hash is computed here from the decrypted password and stored directly, instead
            // of being produced by a UserManager.
            var applicationUser = new ApplicationUser
            {
                UserName = userToAdd.UserName,
                Email = userToAdd.EmailAddress,
                PasswordHash = new ApplicationUserPasswordHasher().HashPassword(null, EncryptionUtility.Decrypt(password)),
                Description = userToAdd.Description,
                PasswordHint = passwordHint,
                RoleId = userToAdd.RoleId,
                Enabled = userToAdd.Enabled
            };
            // On failure, each Identity error becomes a validation detail, and the first one's
            // message becomes the fault reason.
            var createResult = applicationUserStore.CreateAsync(applicationUser, CancellationToken.None).Result;
            if (!createResult.Succeeded)
            {
                foreach (var error in createResult.Errors)
                {
                    valFault.Details.Add(new ValidationDetail(error.Description, "Users", "UserCreateError"));
                }

                throw new FaultException<ValidationFault>(valFault, new FaultReason(valFault.Details[0].Message));
            }
            // Reads back the row with this user name so that fields outside ApplicationUser, such
            // as AlertRangeDays and group membership, can be set on the tracked entity.
            var user = context.users.Single(u => u.UserName == applicationUser.UserName);

            user.AlertRangeDays = userToAdd.AlertRangeDays;

            // A null or empty GroupIdList leaves the new user with no groups; ids that match no
            // group are silently ignored.
            if ((userToAdd.GroupIdList != null) && (userToAdd.GroupIdList.Count > 0))
            {
                context.groups
                       .Where(g => userToAdd.GroupIdList.Contains(g.GroupId)).ToList()
                       .ForEach(user.groups.Add);
            }

            context.SaveChanges();

            return user.ConvertToUser();
        }

        public void SetStorageServerGroup(string userName, string storageServerGroupName)
        {
            // Throws if no user or more than one user has exactly this name; the comparison is not
            // made case-insensitive here.
            context.users.Single(x => x.UserName == userName).StorageServerGroup = storageServerGroupName;
            context.SaveChanges();
        }

        public void Update(User updatedUser)
        {
            var valFault = new ValidationFault();

            // A missing user and the "admin" user are both rejected before any change. Because of
            // the else, at most one of the two details is added.
            var userInDb = context.users.SingleOrDefault(r => r.UserId == updatedUser.UserId);
            if (userInDb == null)
            {
                valFault.Details.Add(new ValidationDetail(LocalizedText.UserDoesNotExist, "User", "UserDoesNotExist"));
            }
            else if (userInDb.UserName.Equals("admin", StringComparison.OrdinalIgnoreCase))
            {
                valFault.Details.Add(new ValidationDetail(LocalizedText.UpdateAdministratorError, "User", "UpdateAdministratorError"));
            }
            if (!valFault.IsValid)
            {
                throw new FaultException<ValidationFault>(valFault);
            }

            // When the incoming User equals the stored entity, nothing is written at all.
            if (userInDb != null && (!updatedUser.Equals(userInDb)))
            {

                // The duplicate-name check leaves out the user's own row, so keeping the same name
                // passes.
                if (context.users.Any(u => u.UserId != updatedUser.UserId && u.UserName == updatedUser.UserName))
                {
                    valFault.Details.Add(new ValidationDetail(LocalizedText.UserNameExists, "User", "UserNameExists"));
                }

                if (!valFault.IsValid)
                {
                    throw new FaultException<ValidationFault>(valFault);
                }

                // Policies, agent notes and group notes refer to users by name rather than id, so
                // a rename rewrites those rows to keep them pointing at this user.
                if (userInDb.UserName != updatedUser.UserName)
                {
                    context.policies.Where(p => p.OwnerName == userInDb.UserName).ToList().ForEach(p => p.OwnerName = updatedUser.UserName);
                    context.agent_notes.Where(a => a.UserName == userInDb.UserName).ToList().ForEach(a => a.UserName = updatedUser.UserName);
                    context.group_notes.Where(g => g.UserName == userInDb.UserName).ToList().ForEach(g => g.UserName = updatedUser.UserName);
                }

                // Clearing the lockout flag also resets both failed-attempt counters; otherwise
                // the next failed attempt could lock the account again at once.
                if (userInDb.IsLockedOut && !updatedUser.IsLockedOut)
                {
                    userInDb.FailedPasswordAttemptCount = 0;
                    userInDb.FailedPasswordAnswerAttemptCount = 0;
                }

                userInDb.LastModified = DateTime.UtcNow;
                userInDb.UserName = updatedUser.UserName;
                userInDb.Description = updatedUser.Description;
                userInDb.EmailAddress = updatedUser.EmailAddress;
                userInDb.Enabled = updatedUser.Enabled;
                userInDb.AlertRangeDays = updatedUser.AlertRangeDays;
                userInDb.RoleId = updatedUser.RoleId;
                userInDb.IsLockedOut = updatedUser.IsLockedOut;

                // Group membership is updated by difference rather than replaced. Example: stored
                // groups {1,2,3} and requested {2,5} give deleted {1,3} and new {5}, and 2 is left
                // untouched.
                var prevGroupIdList = userInDb.groups.Select(g => g.GroupId).ToList();

                // A null GroupIdList is treated as empty, which removes every existing group.
                var updatedGroupIdList = updatedUser.GroupIdList ?? Enumerable.Empty<long>();
                var deletedGroupIdList = prevGroupIdList.Except(updatedGroupIdList).ToList();
                var newGroupIdList = updatedGroupIdList.Except(prevGroupIdList).ToList();

                foreach (var deletedGroupId in deletedGroupIdList)
                {
                    userInDb.groups.Remove(context.groups.SingleOrDefault(g => g.GroupId == deletedGroupId));
                }
                foreach (var newGroupId in newGroupIdList)
                {
                    userInDb.groups.Add(context.groups.SingleOrDefault(g => g.GroupId == newGroupId));
                }

                userInDb.RequireSetPasswordOnFirstLogin = updatedUser.RequireSetPasswordOnFirstLogin;
                context.SaveChanges();
            }
        }

        public IQueryable<StorageServerGroup> GetStorageServerGroups(long key, ODataQueryOptions<StorageServerGroup> options)
        {
            // StorageServerGroups is loaded eagerly so the id projection below runs on loaded
            // data; an unknown key throws UserNotFoundException.
            var user = context.users.Include(x => x.StorageServerGroups).SingleOrDefault(m => m.UserId == key);

            if (user == null)
            {
                throw new UserNotFoundException();
            }

            var storageServerGroupIds = user.StorageServerGroups.Select(x => x.GroupId);

            return storageServerGroupRepository.GetGroups(storageServerGroupIds, options);
        }

        public decimal? GetAmazonS3CompatibleCloudStorageAccountsUsedSpaceInBytes(long userId)
        {
            // A null sum is turned into 0, so a user with no accounts reports 0 rather than null.
            return GetAmazonS3CompatibleCloudStorageAccounts(userId).Sum(x => x.UsedSpaceInBytes) ?? 0;
        }

        public long GetNumberOfAmazonS3CompatibleCloudStorageAccounts(long userId)
        {
            return GetAmazonS3CompatibleCloudStorageAccounts(userId).Count();
        }

        public List<AmazonS3CompatibleStorageServer> GetAllAmazonS3CompatibleStorageServers()
        {
            return context.amazon_s3_compatible_storage_servers.ToList();
        }

        /// <summary>
        /// An unknown id is a silent no-op. Deleting "admin" always throws, whatever the letter
        /// case.
        /// </summary>
        public void Delete(long userId)
        {
            var user = context.users.SingleOrDefault(r => r.UserId == userId);

            if (user != null)
            {
                if (user.UserName.Equals("admin", StringComparison.OrdinalIgnoreCase))
                {
                    throw new FaultException<ValidationFault>(new ValidationFault
                    {
                        Details = {
                            new ValidationDetail(LocalizedText.DeleteAdministratorError, "User", "DeleteAdministratorError")
                        }
                    });
                }

                context.users.Remove(user);
                context.SaveChanges();
            }
        }
        public string GetUserPasswordHint(string userName)
        {
            var user = context.users.SingleOrDefault(u => u.UserName.Equals(userName, StringComparison.OrdinalIgnoreCase));
            if (user != null)
            {
                // Returns the PasswordQuestion column. An unknown user gets an empty string rather
                // than null, so callers can't tell "no user" from "no hint".
                return user.PasswordQuestion;
            }

            return string.Empty;
        }

        public List<long> GetAccessibleGroupsIdList(string userName)
        {
            var accessibleGroupIds = new List<long>();

            // Single throws when the name matches no user; the role and groups are loaded eagerly
            // because both are read below.
            var user = context.users
               .Include(x => x.role)
               .Include(x => x.groups)
               .Single(u => u.UserName.Equals(userName, StringComparison.InvariantCultureIgnoreCase));

            // A role with AccessAllGroups sees every group id, and the per-group assignment is
            // ignored.
            if (user.role.AccessAllGroups)
            {
                return context.groups.Select(x => x.GroupId).ToList();
            }

            accessibleGroupIds = user.groups.Select(g => g.GroupId).ToList();

            // The foreach enumerates the list that existed when the loop began, so reassigning the
            // variable only adds the subgroup ids of directly assigned groups. Example: direct
            // {1,4} with subgroups of 1 being {2,3} gives {1,4,2,3}; Union drops duplicates.
            foreach (var groupId in accessibleGroupIds)
            {
                accessibleGroupIds = accessibleGroupIds.Union(Group.GetSubGroupIdsList(context, groupId)).ToList();
            }

            return accessibleGroupIds;
        }

        public bool IsAccessibleGroup(string userName, long groupId)
        {
            var user = context.users
               .Include(x => x.role)
               .Include(x => x.groups)
               .Single(u => u.UserName.Equals(userName, StringComparison.InvariantCultureIgnoreCase));

            // Under AccessAllGroups, the answer only depends on whether the group exists.
            if (user.role.AccessAllGroups)
            {
                return context.groups.Any(x => x.GroupId == groupId);
            }

            var groups = user.groups;

            if (groups.Any(g => g.GroupId == groupId))
            {
                return true;
            }
            else
            {
                // Falls back to searching the subgroups of each directly assigned group and stops
                // at the first match.
                return groups.Any(x => Group.GetSubGroups(context, x.GroupId).Any(y => y.GroupId == groupId));
            }
        }

        public List<long> GetAccessibleAgentIdList(string userName)
        {
            // Agent access follows group access: an agent counts when its GroupId is among the
            // user's accessible groups.
            var accessibleGroupIds = GetAccessibleGroupsIdList(userName);
            return context.agents.Where(a => accessibleGroupIds.Contains(a.GroupId)).Select(a => a.AgentId).ToList();
        }

        public bool CanAccessAgent(string userName, long agentId)
        {
            var accessibleGroupIds = GetAccessibleGroupsIdList(userName);
            return context.agents.Any(a => a.AgentId == agentId && accessibleGroupIds.Contains(a.GroupId));
        }

        public bool CanAccessAgent(string userName, Guid agentGuid)
        {
            var accessibleGroupIds = GetAccessibleGroupsIdList(userName);
            return context.agents.Any(a => a.AgentGuid == agentGuid && accessibleGroupIds.Contains(a.GroupId));
        }

        public List<Group> GetAccessibleGroups(string userName, GroupAccessType groupsAccessType)
        {
            var userGroupIds = GetAccessibleGroupsIdList(userName);
            // Accessible groups are loaded and marked CanAccess. Groups added below for context
            // only keep their loaded CanAccess value.
            var groupsInHierarchy = Group.GetGroupsInList(context, userGroupIds);

            groupsInHierarchy.ForEach(g =>
            {
                g.CanAccess = true;
            });

            if (groupsAccessType != GroupAccessType.AccessibleGroups)
            {
                var parentIds = new List<long>();

                // CompleteHierarchy adds the ids from GetParentGroupIdsList for every accessible
                // group. ParentOfRoots adds just each group's direct parent, once.
                if (groupsAccessType == GroupAccessType.AccessibleGroupsCompleteHierarchy)
                {
                    foreach (var groupId in userGroupIds)
                    {
                        parentIds = parentIds.Union(Group.GetParentGroupIdsList(context, groupId).AsEnumerable()).ToList();
                    }
                }
                else if (groupsAccessType == GroupAccessType.AccessibleGroupsAndParentOfAccesibleGroupsRoots)
                {
                    foreach (var groupId in userGroupIds)
                    {
                        var group = Group.GetGroupById(context, groupId);
                        if (group.ParentGroupId.HasValue && !parentIds.Contains(group.ParentGroupId.Value))
                        {
                            parentIds.Add(group.ParentGroupId.Value);
                        }
                    }
                }

                // Removing accessible ids keeps only groups the user sees as context. Example:
                // accessible 5 (parent 2) and 6 (parent 5) give parents {2,5}, which becomes {2}
                // after the Except.
                parentIds = parentIds.Except(userGroupIds).ToList();

                groupsInHierarchy = groupsInHierarchy.Union(Group.GetGroupsInList(context, parentIds)).ToList();
            }

            // CanAccessParent is set when a group's parent is itself accessible. In the example
            // above 6 gets it, but 5 does not, because 2 is not accessible.
            groupsInHierarchy.Where(g => g.ParentGroupId.HasValue && userGroupIds.Contains(g.ParentGroupId.Value)).ToList().ForEach(g =>
            {
                g.CanAccessParent = true;
            });

            return groupsInHierarchy;
        }

        public List<User> GetAllUsersForGroup(long groupId)
        {
            var userIdList = new List<long>();

            // Users whose role has AccessAllGroups see every group, so they are always included.
            userIdList.AddRange(context.users.Where(u => u.role.AccessAllGroups == true).Select(u => u.UserId).ToList());

            // A user assigned to any group in the list returned by GetParentGroupIdsList, or to
            // the group itself, counts for this group.
            var groupIdList = Group.GetParentGroupIdsList(context, groupId);
            groupIdList.Add(groupId);

            var users = context.users.Where(u => u.groups.Select(g => g.GroupId).Intersect(groupIdList).Count() > 0);

            if (users != null)
            {
                // Union removes users who appear both through AccessAllGroups and through an
                // assignment.
                userIdList = userIdList.Union(users.Select(u => u.UserId)).ToList();
            }

            return GetUsersInList(userIdList);
        }

        public long GetNumberOfAgentsRunningOnMicrosoftWindowsWorkstationOperatingSystem(string userName)
        {
            // An agent counts as a workstation when its product type says so. With no product
            // type, it counts when it has a non-empty OSName that doesn't mention "Windows 2000"
            // or "Server". Example: null type with "Windows 10 Pro" counts here.
            return AccessibleAgents(userName).Where(x => x.OperatingSystemProductType == OperatingSystemProductType.Workstation || ((x.OperatingSystemProductType == null && !string.IsNullOrEmpty(x.OSName))
                                                        && (!x.OSName.Contains("Windows 2000") && !x.OSName.Contains("Server"))
                                                        )).Count();
        }

        public long GetNumberOfAgentsRunningOnMicrosoftWindowsServerOperatingSystem(string userName)
        {
            // Any known non-workstation product type counts as a server. Otherwise, an empty
            // OSName or one mentioning "Windows 2000" or "Server" counts. Example: null type with
            // "Windows Server 2019" or an empty name counts here.
            return AccessibleAgents(userName).Where(x => (x.OperatingSystemProductType.HasValue && x.OperatingSystemProductType != OperatingSystemProductType.Workstation) ||
                                                        ((x.OperatingSystemProductType == null || x.OperatingSystemProductType == OperatingSystemProductType.Workstation) &&
                                                            (string.IsNullOrEmpty(x.OSName) || x.OSName.Contains("Windows 2000") || x.OSName.Contains("Server")))
                    ).Count();
        }

        public void Unlock(string userName)
        {
            var valFault = new ValidationFault();

            var user = context.users.SingleOrDefault(r => r.UserName == userName);
            if (user == null)
            {
                valFault.Details.Add(new ValidationDetail(LocalizedText.UserDoesNotExist, "User", "UserDoesNotExist"));
            }
            // A missing user raises a fault. An existing user that is not locked out is left as it
            // is.
            if (valFault.IsValid)
            {
                if (user.IsLockedOut)
                {
                    // Unlocking resets both failed-attempt counters. The changes stay on the
                    // tracked entity until SaveChanges is called on the shared context.
                    user.FailedPasswordAttemptCount = 0;
                    user.FailedPasswordAnswerAttemptCount = 0;
                    user.LastModified = DateTime.UtcNow;
                    user.IsLockedOut = false;
                }
            }
            else
            {
                throw new FaultException<ValidationFault>(valFault);
            }
        }

        public bool IsAdministrator(long userId)
        {
            // Tests by role name, so this depends on the role row being named exactly
            // "Administrator".
            return IsInRole(userId, "Administrator");
        }

        public bool IsInRole(long userId, string roleName)
        {
            return context.users.Any(u => u.UserId == userId && u.role.RoleName == roleName);
        }

        public IQueryable<group> AccessibleGroups(string userName)
        {
            // The id list is loaded into memory first, and the returned query filters by it with
            // Contains, so callers can compose further filters before it runs.
            var accessibleGroupIds = GetAccessibleGroupsIdList(userName);
            return context.Set<group>().Where(x => accessibleGroupIds.Contains(x.GroupId));
        }

        public IQueryable<agent> AccessibleAgents(string userName)
        {
            var accessibleGroupIds = GetAccessibleGroupsIdList(userName);
            return context.Set<agent>().Where(x => accessibleGroupIds.Contains(x.GroupId));
        }

        internal Guid? GetSetPasswordToken(string userName)
        {
            // Unlike Get(string), this lookup uses the plain == comparison; an unknown user throws
            // UserNotFoundException instead of returning null.
            var user = context.users.SingleOrDefault(u => u.UserName == userName);
            if (user == null)
            {
                throw new UserNotFoundException();
            }

            return user.SetPasswordToken;
        }

        private List<User> GetUsersInList(List<long> userIdList)
        {
            // Returns an empty list without querying when there are no ids.
            if (userIdList == null || userIdList.Count() == 0)
            {
                return new List<User>();
            }

            return context.users.Where(u => userIdList.Contains(u.UserId)).ConvertToUser().ToList();
        }

        private IQueryable<AmazonS3CompatibleCloudStorageAccount> GetAmazonS3CompatibleCloudStorageAccounts(long userId)
        {
            var user = context.users
               .Include(x => x.role)
               .Include(x => x.AmazonS3CompatibleStorageServers)
               .Include(x => x.AmazonS3CompatibleCloudStorageAccounts)
               .SingleOrDefault(m => m.UserId == userId);

            if (user == null)
            {
                throw new UserNotFoundException();
            }

            // AccessAllStorageServers returns the whole account set as a database query.
            if (user.role.AccessAllStorageServers)
            {
                return context.AmazonS3CompatibleCloudStorageAccounts;
            }

            // Otherwise, the accounts of the user's assigned servers are merged with the accounts
            // assigned to the user directly. This runs in memory, so Sum and Count on the result
            // also run in memory.
            return user.AmazonS3CompatibleStorageServers.SelectMany(x => x.AmazonS3CompatibleCloudStorageAccounts).Union(user.AmazonS3CompatibleCloudStorageAccounts).AsQueryable();
        }
    }
}
