/*
 * Role lookup; CultureInfoInspector also uses Name as the identity's authentication type.
 */
namespace ManagementServer.Common
{
    public interface IRoleProvider
    {
        string Name { get; }
        string[] GetRolesForUser(string username);
    }
}
