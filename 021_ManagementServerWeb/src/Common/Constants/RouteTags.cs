namespace ManagementServer.Web.Common.Constants
{
    /// <summary>
    /// OpenAPI tags that group the endpoints in the document.
    /// </summary>
    public static class RouteTags
    {
        public const string StorageServers = nameof(StorageServers);
    }
}
