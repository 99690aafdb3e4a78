namespace ManagementServer.Web.Common.Constants
{
    /// <summary>
    /// Controller names the endpoints share, so they route and document with their entity set.
    /// </summary>
    public static class ApiEndpointControllerNameConstants
    {
        public const string StorageServers = nameof(StorageServers);
    }
}
