/*
 * Pairs a storage server group's nullable id with its name.
 */
namespace ManagementServer.Web.Common.Models.Users
{
    public class UserStorageServerGroupsViewModel
    {
        public long? GroupId { get; set; }
        public string Name { get; set; }
    }


}
