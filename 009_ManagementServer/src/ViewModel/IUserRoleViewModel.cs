/*
 * Exposes view and edit permission flags for an item.
 */
namespace ManagementServer.ViewModel
{
    public interface IUserRoleViewModel
    {
        bool CanView { get; }
        bool CanEdit { get; }
    }
}
