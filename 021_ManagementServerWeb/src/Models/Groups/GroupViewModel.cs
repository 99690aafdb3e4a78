/*
 * Adds the group's id and a parent holder that carries only the parent's name, which is shown with
 * the label "Parent".
 */
namespace ManagementServer.Web.Models.Groups
{
    public class GroupViewModel : BaseGroupViewModel
    {
        public long GroupId { get; set; }

        public ParentGroupViewModel Parent { get; set; }
    }

    public class ParentGroupViewModel
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "Parent")]
        public string GroupName { get; set; }
    }
}
