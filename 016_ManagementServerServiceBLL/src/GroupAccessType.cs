/*
 * Three levels of group visibility, from the accessible groups alone to their complete hierarchy.
 */
namespace ManagementServer.Service.BLL
{
    public enum GroupAccessType
    {
        AccessibleGroups = 0,
        AccessibleGroupsAndParentOfAccesibleGroupsRoots,
        AccessibleGroupsCompleteHierarchy
    }
}
