using System.Data.Entity;
using System.Linq;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Providers;

namespace ManagementServer.Web.Services
{
    /// <summary>
    /// Answers whether the signed-in user may reach a group, agent, storage server group or Amazon S3
    /// compatible storage server.
    /// </summary>
    public class UserService
    {
        private readonly ManagementServerDatabase context;
        private readonly AccessibilityService accessibilityService;
        private readonly IUserProvider userProvider;

        public UserService(ManagementServerDatabase context, AccessibilityService accessibilityService, IUserProvider userProvider)
        {
            this.context = context;
            this.accessibilityService = accessibilityService;
            this.userProvider = userProvider;
        }

        /// <summary>
        /// False when the group does not exist or the user may not reach it.
        /// </summary>
        public bool IsGroupAccessible(long groupId)
        {
            return context.groups.Any(x => x.GroupId == groupId) && accessibilityService.IsGroupAccessible(groupId, userProvider.GetName());
        }

        /// <summary>
        /// Throws AgentIdNotFoundException when the agent does not exist.
        /// </summary>
        public bool IsAgentAccessible(long agentId)
        {
            return accessibilityService.IsAgentAccessible(agentId, userProvider.GetName());
        }

        public bool IsStorageServerGroupAccessible(long storageServerId, long storageServerGroupId)
        {
            return accessibilityService.IsStorageServerGroupAccessible(userProvider.GetName(), storageServerId, storageServerGroupId);
        }

        /// <summary>
        /// False when the storage server does not exist or the user may not reach it.
        /// </summary>
        public bool IsAmazonS3CompatilbeStorageServerAccessible(long amazonS3CompatibleStorageServerId)
        {
            var userName = userProvider.GetName();
            var user = context.users.Include(x => x.role).SingleOrDefault(x => x.UserName == userName);
            if (user == null || !context.amazon_s3_compatible_storage_servers.Any(x => x.AmazonS3CompatibleStorageServerId == amazonS3CompatibleStorageServerId))
            {
                return false;
            }

            return user.role.AccessAllStorageServers
                || context.users.Where(x => x.UserId == user.UserId).SelectMany(x => x.AmazonS3CompatibleStorageServers).Any(x => x.AmazonS3CompatibleStorageServerId == amazonS3CompatibleStorageServerId);
        }
    }
}
