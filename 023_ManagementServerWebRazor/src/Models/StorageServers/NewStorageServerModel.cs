/*
 * Carries the storage server type as a single string for a new server.
 */
namespace ManagementServer.Web.Razor.Models.StorageServers
{
    public class NewStorageServerModel
    {
        public string StorageServerType { get; set; }
    }
}
