namespace ManagementServer.Web.Common
{
    /// <summary>
    /// OpenAPI tags that group the agent endpoints in the document.
    /// </summary>
    public static class TagNames
    {
        public const string Agents = nameof(Agents);
    }
}
