namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// One node of a flat tree (a group with its parent) as the group pickers show it.
    /// </summary>
    public class TreeListItem
    {
        public long? Id { get; set; }

        public long? ParentId { get; set; }

        public string Text { get; set; }
    }
}
