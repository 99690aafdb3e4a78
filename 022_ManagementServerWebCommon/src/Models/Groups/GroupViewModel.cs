/*
 * Group view model adding the group's id and its parent's display data.
 */
namespace ManagementServer.Web.Common.Models.Groups
{
    public class GroupViewModel : BaseGroupViewModel
    {
        public long GroupId { get; set; }

        public ParentGroupViewModel Parent { get; set; }
    }
}
