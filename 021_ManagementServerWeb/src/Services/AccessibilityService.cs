/*
 * Decides whether a named user may reach a group, an agent, a storage server group or an Amazon S3
 * compatible storage server, and narrows job history and storage server lists to what that user
 * may see. Each check loads the user with its role first and grants everything when the role has
 * the matching access-all flag. Otherwise it falls back to explicit assignments. Group and agent
 * checks end in the recursive group walk, where membership in any ancestor grants access to its
 * descendants. Methods without a user name take it from the injected user provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Providers;
using System.Collections;
using System.Linq.Expressions;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Exceptions;

namespace ManagementServer.Web.Services
{
    public class AccessibilityService
    {
        private readonly ManagementServerDatabase context;
        private readonly UserRepository userRepository;
        private readonly IUserProvider userProvider;

        public AccessibilityService(ManagementServerDatabase context, UserRepository userRepository, IUserProvider userProvider)
        {
            this.context = context;
            this.userRepository = userRepository;
            this.userProvider = userProvider;
        }

        public bool IsGroupAccessible(long groupId, string userName)
        {
            // Single throws when no user has this name, while the agent check returns false for an
            // unknown user.
            user user = context.users.Include(x => x.role).Single(u => u.UserName == userName);
            if (user.role.AccessAllGroups)
            {
                return true;
            }

            long userId = user.UserId;
            // A missing group gives null here, which the group walk turns into false rather than
            // an exception.
            group group = context.groups.Include(x => x.users).SingleOrDefault(x => (x.GroupId == groupId));
            return IsGroupAccessible(group, userId);
        }

        public bool IsAgentAccessible(agent agent, string userName)
        {
            user user = context.users.Include(x => x.role).SingleOrDefault(u => u.UserName == userName);
            if (user == null)
            {
                return false;
            }

            if (user.role.AccessAllGroups)
            {
                return true;
            }

            long userId = user.UserId;
            // Agent access is decided by the agent's group, so a missing group row raises
            // GroupIdNotFoundException instead of returning false.
            group group = context.groups.Include(x => x.users).SingleOrDefault(x => (x.GroupId == agent.GroupId));
            if (group == null)
            {
                throw new GroupIdNotFoundException(agent.GroupId);
            }

            return IsGroupAccessible(group, userId);
        }

        public bool IsAgentAccessible(long agentId, string userName)
        {
            agent agent = context.agents.SingleOrDefault(x => (x.AgentId == agentId));
            if (agent == null)
            {
                throw new AgentIdNotFoundException(agentId);
            }

            return IsAgentAccessible(agent, userName);
        }

        /// <summary>
        /// Climbs from the given group through its parents and returns true at the first group
        /// whose loaded users include the id. With group 5 under 3 under 1 and the user listed only
        /// in group 1, the calls check 5, then 3, then 1, and return true. Reaching a group with no
        /// parent returns false.
        /// </summary>
        public bool IsGroupAccessible(group group, long userId)
        {
            if (group == null)
            {
                return false;
            }
            if (group.users.Any(x => x.UserId == userId))
            {
                return true;
            }

            if (group.ParentGroupId.HasValue == false)
            {
                return false;
            }

            group parentGroup = context.groups.Include(x => x.users).Single(x => x.GroupId == group.ParentGroupId);
            // The parent was loaded with its users so the next level can test membership; the
            // Single above throws if ParentGroupId names no group.
            return IsGroupAccessible(parentGroup, userId);
        }

        public IQueryable<job_history> GetAccessibleJobs()
        {
            string userName = userProvider.GetName();
            return GetAccessibleJobs(userName);
        }

        public IQueryable<job_history> GetAccessibleJobs(string userName)
        {
            // The query stays deferred. It flattens the job history of every agent that
            // UserRepository.AccessibleAgents yields for this name and runs only when enumerated.
            return userRepository.AccessibleAgents(userName).SelectMany(x => x.job_history);
        }

        internal bool IsStorageServerGroupAccessible(string userName, long storageServerId, long storageServerGroupId)
        {
            user user = context.users.Include(x => x.role).Include(x => x.StorageServerGroups).SingleOrDefault(u => u.UserName == userName);
            if (user == null)
            {
                return false;
            }

            if (user.role.AccessAllStorageServerGroups)
            {
                return true;
            }

            // A match needs both the storage server id and the group id, so the same group id
            // under another server does not count.
            bool result = context.users.Single(x => x.UserName == userName).StorageServerGroups.Any(x => (x.StorageServerId == storageServerId) && (x.GroupId == storageServerGroupId));
            return result;
        }

        internal List<string> GetAccessibleUsers(long agentId, IEnumerable<string> usernames)
        {
            // Users whose role grants all groups are found in one query, and only the remaining
            // names go through the per-name agent check below.
            List<string> result = context.users.Where(x => usernames.Contains(x.UserName)).Where(x => x.role.AccessAllGroups).Select(x => x.UserName).ToList();
            // Except also drops duplicates, so each remaining name is checked once. A name with no
            // user row fails the agent check and is left out. A missing agent raises
            // AgentIdNotFoundException, but only if some name reaches this loop.
            foreach (string username in usernames.Except(result))
            {
                if (IsAgentAccessible(agentId, username))
                {
                    result.Add(username);
                }
            }

            return result;
        }

        internal List<string> GetAccessibleUsers(agent agent, IEnumerable<string> usernames)
        {
            List<string> result = context.users.Where(x => usernames.Contains(x.UserName)).Where(x => x.role.AccessAllGroups).Select(x => x.UserName).ToList();
            // The flow matches the id overload, but the agent is already loaded, so a missing
            // group raises GroupIdNotFoundException instead.
            foreach (string username in usernames.Except(result))
            {
                if (IsAgentAccessible(agent, username))
                {
                    result.Add(username);
                }
            }

            return result;
        }

        internal bool IsAmazonS3CompatibleStorageServerAccessible(string userName, long storageServerId)
        {
            user user = context.users.Include(x => x.role).Include(x => x.AmazonS3CompatibleStorageServers).SingleOrDefault(u => u.UserName == userName);
            if (user == null)
            {
                return false;
            }

            AmazonS3CompatibleStorageServer storageServer = context.amazon_s3_compatible_storage_servers.SingleOrDefault(x => x.AmazonS3CompatibleStorageServerId == storageServerId);
            // The server must exist before the role is consulted, so an unknown id yields false
            // even for a role with AccessAllStorageServers.
            if (storageServer == null)
            {
                return false;
            }

            if (user.role.AccessAllStorageServers)
            {
                return true;
            }

            bool result = context.users.Single(x => x.UserName == userName).AmazonS3CompatibleStorageServers.Any(x => x.AmazonS3CompatibleStorageServerId == storageServerId);
            return result;
        }

        internal IQueryable<AmazonS3CompatibleStorageServer> GetAccessibleAmazonS3CompatibleStorageServers(bool includeDefaultStorageServerWithLimitedFieldsEvenIfNotAccessible = false)
        {
            string userName = userProvider.GetName();
            user user = context.users.Include(x => x.role).SingleOrDefault(u => u.UserName == userName);
            // This checks AccessAllStorageServers, like the single-server check above.
            if (user.role.AccessAllStorageServers)
            {
                // This path returns the live table query, so callers' filters still run in the
                // database. The other path returns an in-memory list wrapped by AsQueryable.
                return context.amazon_s3_compatible_storage_servers;
            }

            AmazonS3CompatibleStorageServer defaultAmazonS3CompatibleStorageServer = null;
            if (includeDefaultStorageServerWithLimitedFieldsEvenIfNotAccessible)
            {
                // Both settings must exist, since Single throws otherwise, and they are read only
                // when the caller asks for the default server.
                var defaultStorageServerType = context.application_settings.Single(y => y.SettingName == "UserRegistrationDefaultStorageServerType").SettingValue;
                var defaultStorageServerId = context.application_settings.Single(y => y.SettingName == "UserRegistrationDefaultStorageServerId").SettingValue;
                // The type setting must equal "Amazon S3 Compatible Storage Server", or no server
                // is found. The stored id is text, so it is compared with the server id converted
                // to a string.
                defaultAmazonS3CompatibleStorageServer = context.amazon_s3_compatible_storage_servers.Where(x => ((defaultStorageServerType == "Amazon S3 Compatible Storage Server") && (x.AmazonS3CompatibleStorageServerId.ToString() == defaultStorageServerId))).SingleOrDefault();
            }

            List<AmazonS3CompatibleStorageServer> result = context.users.Where(x => (x.UserId == user.UserId)).Include(x => x.AmazonS3CompatibleStorageServers).SelectMany(x => x.AmazonS3CompatibleStorageServers).ToList();
            // A user assigned servers 2 and 4, with the default setting pointing at 7, gets 2, 4
            // and a reduced copy of 7. If 7 were already assigned, its full record stays and
            // nothing is added.
            if ((defaultAmazonS3CompatibleStorageServer != null) && (result.Any(x => (x.AmazonS3CompatibleStorageServerId == defaultAmazonS3CompatibleStorageServer.AmazonS3CompatibleStorageServerId)) == false))
            {
                // The added copy carries only the id, the terms and conditions and the license key
                // requirement, and every other field keeps its default value.
                result.Add(new AmazonS3CompatibleStorageServer
                {
                    AmazonS3CompatibleStorageServerId = defaultAmazonS3CompatibleStorageServer.AmazonS3CompatibleStorageServerId,
                    TermsAndConditions = defaultAmazonS3CompatibleStorageServer.TermsAndConditions,
                    UserIsRequiredToEnterBackupClientLicenseKey = defaultAmazonS3CompatibleStorageServer.UserIsRequiredToEnterBackupClientLicenseKey
                });
            }

            return result.AsQueryable();
        }
    }
}
